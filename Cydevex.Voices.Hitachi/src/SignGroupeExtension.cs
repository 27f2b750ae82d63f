/*
 * Gives the Japanese display name of each SignGroupe member from G0 to G9. Any other value, such
 * as an integer cast to the enum, throws ArgumentException.
 */
using System;

namespace Cydevex.Voices.Hitachi
{
	public static class SignGroupeExtension
	{
	    public static string GetName(this SignGroupe g)
	    {
	        switch (g)
	        {
		    case SignGroupe.G0: return "図形";
		    case SignGroupe.G1: return "数字";
		    case SignGroupe.G2: return "単位";
		    case SignGroupe.G3: return "年号";
		    case SignGroupe.G4: return "省略";
		    case SignGroupe.G5: return "罫線";
		    case SignGroupe.G6: return "数学";
		    case SignGroupe.G7: return "括弧";
		    case SignGroupe.G8: return "絵文字";
		    case SignGroupe.G9: return "記述";
		}
		throw new ArgumentException();
	    }
	}
}
