/*
 * Checks that star, gem and ad counts survive a save and reload through the persistence
 * singletons, after game.Menu runs.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveFileTests
{
    [Fact]
    public void StarsGemsAndAdsRoundTripThroughTheirFiles()
    {
        using Game game = new Game();
        game.Menu();
        DataPersistance stars = DataPersistance.instance;
        // A level that was never saved loads as 0.
        Assert.Equal(0, stars.LoadData(5));
        stars.SaveData(2, 3);
        stars.SaveData(7, 1);
        Assert.Equal(3, stars.LoadData(2));
        Assert.Equal(1, stars.LoadData(7));
        // Only levels 2 and 7 were saved, so level 3 still reads 0.
        Assert.Equal(0, stars.LoadData(3));

        game.Gems = 1234;
        DataPersistanceGems.instance.GemsTotal = 0;
        // Gems must keep 1234 even after the in-memory GemsTotal is zeroed.
        Assert.Equal(1234, game.Gems);

        File.Delete(Path.Combine(Application.persistentDataPath, "gameinfoads.dat"));
        DataPersistanceAds.instance.adsTotal = 7;
        // With the file deleted, loading must leave the in-memory count of 7 as it is.
        DataPersistanceAds.instance.LoadData();
        Assert.Equal(7, DataPersistanceAds.instance.adsTotal);
        DataPersistanceAds.instance.SaveData(1);
        DataPersistanceAds.instance.adsTotal = 0;
        // Zeroing the count first proves that the 1 comes from the saved file.
        DataPersistanceAds.instance.LoadData();
        Assert.Equal(1, DataPersistanceAds.instance.adsTotal);
    }
}
