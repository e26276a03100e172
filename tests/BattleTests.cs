using UnityEngine;
using Xunit;

public class BattleTests
{
    [Fact]
    public void BattleSceneRunsItsFrames()
    {
        Play.Fresh("Battle");
        Play.Settle();
        Assert.Equal("Battle", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
