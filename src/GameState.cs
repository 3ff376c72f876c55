/*
 * Four game states: level select, in game, main menu and paused.
 */
namespace TerTD
{
    public enum GameState
    {
        LevelSelect,
        Ingame,
        MainMenu,
        Paused
    }
}
