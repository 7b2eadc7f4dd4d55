using System;

namespace SylaRiaFramework
{
	public class Calc
	{
		//主人公のレベルからタップダメージ (in_game_constの値)
		public static double GetTapDamage(long level)
		{
			// Level 1 gives the base. Base 5, rate 1.1, level 3 gives 6.05.
			return App.num["tap_damage_base"] * Math.Pow(App.num["tap_damage_rate"], level - 1);
		}
	}
}
