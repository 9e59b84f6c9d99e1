/// <summary>
/// Names each score or achievement; the name ends its prefs key.
/// </summary>
public enum HighScoreEvent {level, game_finished, deaths}
