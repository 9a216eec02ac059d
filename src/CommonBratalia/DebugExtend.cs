/*
 * Logs any value wrapped in a Unity rich-text color tag picked from a small enum.
 */
using UnityEngine;

namespace CommonBratalia
{
	public static class DebugExtend
	{
		public enum	StrColor
		{
			black,
			cyan,
			magenta,
			yellow,
			red,
			blue
		}
		

		//================================================================			
		public static void Log<Type>( Type t, StrColor color = StrColor.black )
		{
			// For example Log(5, StrColor.red) logs "<color=red>5</color>" followed by a newline.
			Debug.LogFormat("{0}{1}</color>\n", strColorCode(color), t);
		}

		
		//================================================================			
		static string	strColorCode( StrColor color )
		{
			switch( color ){
			case StrColor.black:return "<color=black>";
			case StrColor.cyan	:return "<color=cyan>";
			case StrColor.magenta:return "<color=magenta>";
			case StrColor.yellow:return "<color=yellow>";
			case StrColor.red	:return "<color=red>";
			case StrColor.blue	:return "<color=blue>";
			}		
			// Reached only for a value outside the enum, in which case no opening tag is written.
			return null;
		}
		
	}
}
