using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void FirstLaunchGoesToTheTutorialWithCarZeroFullyUpgraded()
    {
        Launch();
        Assert.Equal("Game-1", Scene);
        PlayerData.CarData car = PlayerData.GetBoughtCar(0);
        Assert.Equal(CarsList.GetCarInfo(0).speed.countLevels - 1, car.nowSpeedLevel);
        AssertNoExceptions();
    }

    [Fact]
    public void LaterLaunchesShowTheComicsUntilTheIntroWasSeenThenTheMenu()
    {
        Launch();
        Engine.Quit();
        Fresh();
        Launch();
        Assert.Equal("Comics", Scene);
        PlayerData.IntroCome = true;
        PlayerData.Save();
        Fresh();
        Launch();
        Assert.Equal("Start", Scene);
        AssertNoExceptions();
    }
}
