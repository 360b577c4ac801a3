using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void M8_BuyBallInTheMenu()
    {
        Play.Menu();
        PlayerPrefs.SetInt("sumCoin", 2500);
        Play.Do("click ThoatDiamond", "click Shop", "click inShop", "click FireBall/GetBall 2000");
        Assert.Equal(500, Play.Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("FireBall"));
        Assert.Equal(1, PlayerPrefs.GetInt("IDBall"));
        Play.NoErrors();
    }
}
