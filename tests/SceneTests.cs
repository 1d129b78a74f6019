using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void Start_shows_the_input_screen_in_English_with_music_playing()
    {
        Engine.LoadScene(MainScene.Load);
        Engine.Frame();
        string screen = Engine.Show();
        Assert.Contains("Generate_teams: button \"Generate teams\"", screen);
        Assert.Contains("audio background_music 0.1 playing", screen);
        Assert.Empty(Engine.errors);
    }
}
