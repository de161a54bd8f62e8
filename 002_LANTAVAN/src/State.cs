/// <summary>
/// Screens the state machine moves between; None also means nothing pending.
/// </summary>
public enum State { None, Home, Options, InGame, Store, Prize, GameOver, Pause, Highscore }

public delegate void StateChange(State state);
