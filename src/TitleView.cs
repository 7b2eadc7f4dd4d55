/*
 * Hides the tap prompt image on start; TitleController calls Init to show it once the title is
 * ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleView : MonoBehaviour 
{
		TitleController titleController;
		TitleModel titleModel;

		public Image uiImage_Tap;

		void Start ()
		{
				titleController = GetComponent<TitleController> ();
				titleModel = GetComponent<TitleModel> ();
				uiImage_Tap.enabled = false;
		}

		public void Init()
		{
				uiImage_Tap.enabled = true;
		}

}
