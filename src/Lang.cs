/*
 * Looks up text by code in Global.instance.strings, falls back to the code itself, then formats it
 * with args.
 */
using UnityEngine;
using MuGlobal;

public static class Lang {
	public enum Languages{en,ru}
	public static Languages GetLanguage(){
		return Languages.en;
	}
	public static string str(string code, params object[] args){
		object value = Global.instance.strings[code];
		string a= value != null ? value.ToString() : null;
		if (a==null){a=code;}	
		return  string.Format(a, args);
	}
}
