/*
 * Drives the character and coin shops through command strings and checks saved PlayerPrefs, which
 * UI objects are shown, and console output. Store.PayNextPurchase makes only the next purchase
 * succeed; without it a purchase fails with PaymentDeclined and grants nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Play;

public class ShopTests
{
    [Fact]
    public void CharacterShopPagesBuysAndChooses()
    {
        // Starting with 150 coins, buying the second page's character, Tennis, leaves 50, so it
        // costs 100 and also becomes the current player.
        Home(("Coin", 150));
        Run("HomeController ShowShopChar", "ScrollSnapRect NextScreen");
        Assert.Equal("Tennis", Text("NameText"));
        Assert.True(Shown("ButtonBuy"));
        Run("ShopCharManager BuyClick", "wait 1");
        Assert.Equal((1, 1, 50), (Int("CurrentPlayer"), Int("Tennis"), Int("Coin")));
        Assert.True(Shown("ButtonChoose") && !Shown("ButtonBuy"));
        // Back on the first page Buy shows and Choose hides, so the buttons follow the page being
        // viewed.
        Run("ScrollSnapRect PreviousScreen");
        Assert.True(Shown("ButtonBuy") && !Shown("ButtonChoose"));
        Run("ScrollSnapRect NextScreen", "ShopCharManager ChooseClick");
        // Choosing the owned character closes the character shop.
        Assert.False(Shown("ShopCharMenu"));
    }

    [Fact]
    public void TooFewCoinsOpensTheNotEnoughPopupAndOkGoesToTheCoinShop()
    {
        Home(("Coin", 150));
        // Two pages on, the character costs more than 150, so BuyClick opens NotCoinMenu instead
        // of buying.
        Run("HomeController ShowShopChar", "ScrollSnapRect NextScreen", "ScrollSnapRect NextScreen", "ShopCharManager BuyClick");
        Assert.True(Shown("NotCoinMenu"));
        Run("ShopCharManager OkeBuyCoin", "wait 1");
        Assert.True(Shown("ShopCoinMenu") && !Shown("NotCoinMenu"));
        // Coins stay at 150 and Basket at 0, so the refused buy spent and granted nothing.
        Assert.Equal((150, 0), (Int("Coin"), Int("Basket")));
    }

    [Fact]
    public void AnUnpaidPurchaseGrantsNothing()
    {
        Home();
        Assert.Contains("Purchase of coin_300 failed: PaymentDeclined", Run("ShopCoinManager Buy300coins", "wait 1"));
        Assert.Equal(0, Int("Coin"));
    }

    [Theory]
    [InlineData("ShopCoinManager Buy300coins", "Coin", 300)]
    [InlineData("ShopCoinManager Buy700coins", "Coin", 700)]
    [InlineData("ShopCoinManager Buy2500coins", "Coin", 2500)]
    [InlineData("ShopCoinManager Buy500Lifes", "Life", 530)]
    [InlineData("ShopCoinManager Buy1000Lifes", "Life", 1030)]
    [InlineData("ShopCoinManager BuyInfinityLifes", "InfinityLife", 1)]
    [InlineData("UIManager Buy500Lifes", "Life", 530)]
    [InlineData("UIManager Buy1000Lifes", "Life", 1030)]
    [InlineData("UIManager BuyInfinityLifes", "InfinityLife", 1)]
    public void APaidPurchaseIsGranted(string buy, string key, int value)
    {
        // UIManager purchases are made from inside level 4, the others from the home screen.
        if (buy.StartsWith("UI"))
        {
            Game(4);
        }
        else
        {
            Home();
        }
        Store.PayNextPurchase();
        // The wait gives the paid purchase time to complete before the saved value is read.
        Run(buy, "wait 1.5");
        Assert.Equal(value, Int(key));
        if (key == "InfinityLife")
        {
            Assert.Equal("Infinity", Text("LifeText"));
        }
    }

    [Fact]
    public void PaidRemoveAdsHidesTheBanner()
    {
        Home();
        Store.PayNextPurchase();
        // The console line naming the banner shows the ad was hidden once removal was paid for.
        Assert.Contains("Banner YOUR_BANNER_AD_UNIT_ID hidden", Run("HomeController RemoveAds"));
    }
}
