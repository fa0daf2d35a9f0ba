/*
 * Checks the daily reward blocks, the shop and share button, Play Games sign-in with its scores
 * and achievements, and interstitial and rewarded video ads. Tests set static switches on the ad,
 * store and Play Games classes, such as UnityPurchasing.StorePays, PlayGameServices.CancelSignIn
 * and Advertisement.AdAvailable, then read what those classes recorded. Play.Restart saves a
 * change and starts a new session on it, which is how saved times are moved back by hours or days.
 * Saved reads the save from disk, so a test can confirm a reward or purchase was written and not
 * only held in memory.
 */
using System;
using System.Linq;
using System.Reflection;
using ChartboostSDK;
using GoogleMobileAds.Api;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 7, 8, 9 and 20: daily reward, shop, Play Games and ads, on the service stand-ins.</summary>
public class ServicesTests
{
	/// <summary>
	/// .NET ticks are 100 ns, so an hour is 3600 × 10,000,000 = 36,000,000,000 ticks;
	/// LastRewardedTime holds a tick count as a string.
	/// </summary>
	const long TicksPerHour = 36000000000L;

	static GameAA Saved()
	{
		GameAA live = GameManager.State;
		DataManager.Load();
		GameAA saved = GameManager.State;
		GameManager.State = live;
		return saved;
	}

	/// <summary>
	/// The first Text under the button, holding labels such as "OK", "✓" or "N/A".
	/// </summary>
	static string Label(Play play, string button) { return play.Find(button).GetComponentInChildren<Text>().text; }

	[Fact]
	public void DailyRewardClaimCountsDownAndTheNextDayOpensTheNextBlock()
	{
		using (var play = new Play())
		{
			// A fresh save offers block 0 today and keeps block 1 shut.
			play.Do("wait 6");
			Assert.Equal("Today", play.Find("blocks[0].day").GetComponent<Text>().text);
			Assert.True(play.On("blocks[0].button"));
			Assert.False(play.On("blocks[1].button"));

			// Claiming block 0 gives 1 medal and saves day 1; the countdown to the next block
			// starts at a full day.
			play.Do("click blocks[0].button", "wait 1.5");
			Assert.Equal(1, GameManager.State.TotalMedals);
			Assert.Equal(1, Saved().LastRewardedDay);
			Assert.Equal("✓", Label(play, "blocks[0].button"));
			Assert.False(play.On("blocks[1].button"));
			Assert.Matches("^(24:00:00|23:59:[0-5][0-9])$", play.Find("nextRewardTime").GetComponent<Text>().text);

			// Within the day the panel stays shut at the next start and the menu shows.
			play.Restart(aa => { });
			Assert.Null(play.Find("panels.reward"));
			Assert.NotNull(play.Find("uibuttons.reward"));

			// Moving the last claim back 25 hours opens block 1, which adds 2 medals: 1 + 2 = 3
			// saved.
			play.Restart(aa => aa.LastRewardedTime = (long.Parse(aa.LastRewardedTime) - 25 * TicksPerHour).ToString());
			Assert.Equal("Today", play.Find("blocks[1].day").GetComponent<Text>().text);
			Assert.Equal("✓", Label(play, "blocks[0].button"));
			play.Do("click blocks[1].button", "wait 1");
			Assert.Equal(3, Saved().TotalMedals);
			Assert.Equal(2, GameManager.State.LastRewardedDay);
		}
	}

	[Fact]
	public void RewardStreakRestartsAfterTwoDaysAndBigClaimsUnlockAchievementsWhenSignedIn()
	{
		using (var play = new Play())
		{
			play.Do("wait 6");
			string old = (DateTime.Now.Ticks - 25 * TicksPerHour).ToString();
			// With day 3 claimed and 12 medals, block 3 adds 4: 12 + 4 = 16, past the 15-medal
			// achievement but short of 30.
			play.Restart(aa => { aa.LastRewardedDay = 3; aa.LastRewardedTime = old; aa.TotalMedals = 12; });
			play.Do("click blocks[3].button", "wait 1");
			Assert.Equal(16, GameManager.State.TotalMedals);
			Assert.Equal(16, PlayGameServices.SubmittedScores["YOUR_LEADERBOARD_ID_MEDALS"]);
			Assert.Contains("YOUR_ACHIEVEMENT_ID_BIG_REWARD", PlayGameServices.UnlockedAchievements);
			Assert.Contains("YOUR_ACHIEVEMENT_ID_MEDALS_15", PlayGameServices.UnlockedAchievements);
			Assert.DoesNotContain("YOUR_ACHIEVEMENT_ID_MEDALS_30", PlayGameServices.UnlockedAchievements);
			// The fourth block is the last: a day later the streak starts again at the first.
			Assert.Null(play.Find("blocks[4]"));
			// The same 25-hour shift now offers block 0.
			play.Restart(aa => aa.LastRewardedTime = old);
			Assert.Equal("Today", play.Find("blocks[0].day").GetComponent<Text>().text);

			// Signed out, a claim records nothing with the service.
			play.Restart(aa => { aa.LastRewardedDay = 1; aa.LastRewardedTime = old; aa.ShowGPS = false; });
			play.Do("click blocks[1].button", "wait 1");
			Assert.Equal(18, GameManager.State.TotalMedals);
			Assert.Empty(PlayGameServices.UnlockedAchievements);

			// After 50 hours the streak is lost: the saved day falls to 0 and only block 0 is
			// open.
			play.Restart(aa => aa.LastRewardedTime = (DateTime.Now.Ticks - 50 * TicksPerHour).ToString());
			Assert.Equal(0, GameManager.State.LastRewardedDay);
			Assert.Equal("Today", play.Find("blocks[0].day").GetComponent<Text>().text);
			Assert.True(play.On("blocks[0].button"));
			Assert.False(play.On("blocks[1].button"));
		}
	}

	[Fact]
	public void ShopShowsPricesAnUnpaidPurchaseGrantsNothingAndTheShareGivesAHintOnceADay()
	{
		using (var play = new Play())
		{
			play.ToWorld();
			play.Do("click uibuttons.shop", "wait 1");
			IAPManager shop = UnityEngine.Object.FindObjectOfType<IAPManager>();
			// The store controller is a private field, read by reflection to compare each item's
			// label with the localized price for its sku.
			var store = (IStoreController)typeof(IAPManager).GetField("controller", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(shop);
			Assert.All(shop.iaps, item => Assert.Equal(store.products.all.Single(p => p.definition.storeSpecificId == item.sku).metadata.localizedPriceString, item.label.text));

			// StorePays is off, so both purchases fail with PaymentDeclined and the counts stay at
			// the fresh 3 hints and 0 medals.
			play.Do("click iaps[0].button", "click iaps[5].button", "wait 0.5");
			Assert.Equal(3, GameManager.State.AvailableHints);
			Assert.Equal(0, GameManager.State.TotalMedals);
			Assert.Contains("purchaseFailedEvent: item.hints.5, response: PaymentDeclined", Engine.Logs);
			Assert.Contains("purchaseFailedEvent: item.medals.80, response: PaymentDeclined", Engine.Logs);

			Assert.Equal("OK", Label(play, "facebook"));
			// The share adds one saved hint and disables the button; clicking a disabled button
			// prints that message instead of acting.
			play.Do("click facebook", "wait 0.5");
			Assert.Equal(4, Saved().AvailableHints);
			Assert.Equal("✔", Label(play, "facebook"));
			Assert.Equal("button is disabled: facebook\n", play.Do("click facebook"));

			// Subtracting 86400 plus 600 from the last share time makes the button available
			// again, and a second share adds a fifth hint.
			GameManager.State.LastTimeFacebook -= 86400 + 600;
			play.Do("wait 0.5", "click facebook", "wait 0.5");
			Assert.Equal(5, GameManager.State.AvailableHints);
		}
	}

	[Fact]
	public void PaidHintAndMedalPacksAreGrantedAndSaved()
	{
		using (var play = new Play())
		{
			play.ToWorld();
			// With StorePays on, purchases complete: the hint pack takes the fresh 3 to 18 and the
			// medal pack gives 10, both saved, shown and reported.
			UnityPurchasing.StorePays = true;
			play.Do("click uibuttons.shop", "wait 1", "click iaps[1].button", "click iaps[3].button", "wait 0.5");
			GameAA saved = Saved();
			Assert.Equal(18, saved.AvailableHints);
			Assert.Equal(10, saved.TotalMedals);
			Assert.Equal("18", play.Find("hints").GetComponent<Text>().text);
			Assert.Equal(10, PlayGameServices.SubmittedScores["LEADERBOARD_MOST_MEDALS_ID"]);
			Assert.Contains("ACHIEVEMENT_CAPITALISM_ID", PlayGameServices.UnlockedAchievements);
		}
	}

	[Fact]
	public void PlayGamesSignsInAtWorldAndShowsLeaderboardsAndAchievements()
	{
		using (var play = new Play())
		{
			// Reaching World signs in and submits three leaderboard scores, in this order.
			play.ToWorld();
			Assert.True(PlayGameServices.isSignedIn());
			Assert.Equal(new[] { "LEADERBOARD_MOST_LEVELS_ID", "LEADERBOARD_MOST_STARS_ID", "LEADERBOARD_MOST_MEDALS_ID" }, PlayGameServices.SubmittedScores.Keys);
			Assert.Contains("ACHIEVEMENT_UNIVERSAL_DJINN_ID", PlayGameServices.UnlockedAchievements);
			play.Do("click leaderboard", "click achievement");
			Assert.Equal(1, PlayGameServices.LeaderboardsShown);
			Assert.Equal(1, PlayGameServices.AchievementsShown);
		}
	}

	[Fact]
	public void PlayGamesSubmitsScoresAndUnlocksAchievementsByThresholds()
	{
		using (var play = new Play())
		{
			play.Do("wait 6");
			// 64 levels, 50 of them complete with 3 stars each.
			play.Restart(aa => {
				// 64 records, 50 of them complete with 3 stars each, give 50 × 3 = 150 stars and
				// 50 levels.
				aa.LevelProps.AddRange(Enumerable.Range(0, 64).Select(i => new LevelProps { Name = "Level-9-" + i, LevelComplete = i < 50, Stars = i < 50 ? 3 : 0 }));
				aa.TotalMedals = 30; aa.AvailableHints = 25; aa.PlayedTime = 460800;
			});
			Assert.Equal(150, PlayGameServices.SubmittedScores["LEADERBOARD_MOST_STARS_ID"]);
			Assert.Equal(50, PlayGameServices.SubmittedScores["LEADERBOARD_MOST_LEVELS_ID"]);
			Assert.Equal(30, PlayGameServices.SubmittedScores["LEADERBOARD_MOST_MEDALS_ID"]);
			var got = PlayGameServices.UnlockedAchievements;
			// Achievements these totals reach unlock, and those above them stay locked.
			foreach (string id in new[] { "GOLEM_ZOMBIE", "GOLEM_KEEPER_MAGE", "GOLEM", "DJINN_CALLER", "HOARDER_CALLER", "VAMPIRE_DJINNSLAYER" })
				Assert.Contains("ACHIEVEMENT_" + id + "_ID", got);
			foreach (string id in new[] { "PINHEAD", "PIZZA_GOLEM", "DJINNIFICATION", "HOARDER_MASTER" })
				Assert.DoesNotContain("ACHIEVEMENT_" + id + "_ID", got);
		}
	}

	[Fact]
	public void CancelledSignInStopsAskingAndAButtonSignsInFirst()
	{
		using (var play = new Play())
		{
			// With sign-in cancelled, World leaves the player signed out and ShowGPS off.
			PlayGameServices.CancelSignIn = true;
			play.ToWorld();
			Assert.False(PlayGameServices.isSignedIn());
			Assert.False(GameManager.State.ShowGPS);
			// Going to a stage and back to World does not ask again: one attempt in all.
			play.Do("press Stage-A", "wait 2.5", "key Escape", "wait 4");
			Assert.Equal("World", SceneManager.GetActiveScene().name);
			Assert.Equal(1, PlayGameServices.SignInAttempts);

			PlayGameServices.CancelSignIn = false;
			// The leaderboard button signs in first, sets ShowGPS and shows only the leaderboard.
			play.Do("click uibuttons.closeReward", "wait 1", "click leaderboard");
			Assert.True(PlayGameServices.isSignedIn());
			Assert.True(GameManager.State.ShowGPS);
			Assert.Equal(1, PlayGameServices.LeaderboardsShown);
			Assert.Equal(0, PlayGameServices.AchievementsShown);
		}
	}

	[Fact]
	public void AfterLevel16AnInterstitialIsShownWhenLeavingALevel()
	{
		using (var play = new Play())
		{
			play.ToWorld();
			// A completed Level-0-16 makes interstitials possible.
			GameManager.State.LevelProps.Add(new LevelProps { Name = "Level-0-16", LevelUnlock = true, LevelComplete = true });
			// Seeding UnityEngine.Random makes whether an ad shows on each exit repeat from run to
			// run.
			UnityEngine.Random.InitState(7);
			play.Do("press Stage-A", "wait 2.5");
			int loads = 0;
			// At most eight rounds, since the post-increment lets loads 0 to 7 pass; the first ad
			// from either network stops the loop, and each round must print nothing.
			while (InterstitialAd.Shown.Count + Chartboost.Shown.Count == 0 && loads++ < 8)
				Assert.Equal("", play.Do("click Level-1", "wait 8", "click buttons.helpClose", "wait 1", "click buttons.pause", "wait 1", "click buttons.home", "wait 4"));
			Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
			Assert.Equal(1, InterstitialAd.Shown.Count + Chartboost.Shown.Count);
			Assert.Contains("AD STATUS: True", Engine.Logs);
		}
	}

	[Fact]
	public void InterstitialsAreRequestedOnlyAfterLevel16AndWithoutAdFree()
	{
		using (var play = new Play())
		{
			play.ToWorld();
			CBIManager cbi = GameObject.Find("CBIManager").GetComponent<CBIManager>();
			// No interstitial is requested before Level-0-16 exists, while it is unfinished, or
			// with AdFree set.
			Assert.False(cbi.RequestInterstitial());
			var level16 = new LevelProps { Name = "Level-0-16", LevelUnlock = true };
			GameManager.State.LevelProps.Add(level16);
			Assert.False(cbi.RequestInterstitial());
			level16.LevelComplete = true;
			GameManager.State.AdFree = true;
			Assert.False(cbi.RequestInterstitial());
			Assert.False(Chartboost.hasInterstitial(CBLocation.ItemStore));
			GameManager.State.AdFree = false;
			// With seed 3 the request succeeds; two shows then succeed, one per network, and a
			// third finds none left.
			UnityEngine.Random.InitState(3);
			Assert.True(cbi.RequestInterstitial());
			Assert.True(cbi.ShowInterstitial());
			Assert.True(cbi.ShowInterstitial());
			Assert.False(cbi.ShowInterstitial());
			Assert.Equal(new[] { 1, 1 }, new[] { InterstitialAd.Shown.Count, Chartboost.Shown.Count });
		}
	}

	[Fact]
	public void RewardedVideoIsOfferedWhenReadyAndNotWatchedWithinADay()
	{
		using (var play = new Play())
		{
			play.ToWorld();
			// The label reads OK while a video is ready and N/A after a short wait once none is.
			Assert.Equal("OK", Label(play, "button"));
			Advertisement.AdAvailable = false;
			play.Do("wait 0.2");
			Assert.Equal("N/A", Label(play, "button"));
			Assert.False(AdsManager.isAdAvailable);
			Advertisement.AdAvailable = true;
			Advertisement.PlayerSkips = true;
			// A skipped video grants nothing and leaves the button offered.
			play.Do("wait 0.2", "click button", "wait 0.2");
			Assert.Equal(3, GameManager.State.AvailableHints);
			Assert.Equal("OK", Label(play, "button"));
			Advertisement.PlayerSkips = false;
			// A watched video saves a fourth hint, marks the button ✔ and turns it off.
			play.Do("click button", "wait 0.2");
			Assert.Equal(4, Saved().AvailableHints);
			Assert.Equal("✔", Label(play, "button"));
			Assert.False(play.On("button"));
			// Moving the last watch back by 86400 plus 600 offers the video again.
			GameManager.State.LastTimeVideo -= 86400 + 600;
			play.Do("wait 0.2");
			Assert.Equal("OK", Label(play, "button"));
		}
	}
}
