using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StoreVersionIsComparedWithConfigVersion()
    {
        new GameObject("Config").AddComponent<Config>();
        Assert.Equal("1.4.3", Config.version);
        Assert.Equal(0, GameData.CheckIsNeedUpdateVersion("1.4.3"));
        Assert.Equal(1, GameData.CheckIsNeedUpdateVersion("1.5.0"));
        Assert.Equal(2, GameData.CheckIsNeedUpdateVersion("1.4.4"));
        Assert.Equal(3, GameData.CheckIsNeedUpdateVersion("1.4.2"));
    }
}
