/// <summary>
/// The screen behind the battle, shown and hidden by PartyController.
/// </summary>
public class FadeScreen : Screen { }
