/*
 * Maps each LocalizedTexts id to English through a fixed dictionary; translatedText looks the id
 * up directly, so an id with no entry throws KeyNotFoundException instead of giving a fallback
 * text.
 */
using System.Collections.Generic;

public static class Localize {

	//English is the only language.
	private static Dictionary<LocalizedTexts, string> english=new Dictionary<LocalizedTexts, string>{
		{LocalizedTexts.ID_STAGE, "Stage"},
		{LocalizedTexts.ID_RATE_HEADER, "Rate the game"},
		{LocalizedTexts.ID_RATE_BODY, "If you enjoy the game, please take a moment to rate it."},
		{LocalizedTexts.ID_RATE_NOW, "Rate now"},
		{LocalizedTexts.ID_RATE_LATER, "Later"},
		{LocalizedTexts.ID_RATE_NEVER, "No, thanks"},
		{LocalizedTexts.ID_RESET, "Reset progress"},
		{LocalizedTexts.ID_RESET_POPUP, "Start again from the first stage?"}
	};

	public static string translatedText(LocalizedTexts id){
		return english[id];
	}
}
