/// <summary>
/// Empty type whose behaviour comes entirely from its Singleton base class.
/// </summary>
public class GameControllerSingleton : Singleton<GameControllerSingleton> {

}
