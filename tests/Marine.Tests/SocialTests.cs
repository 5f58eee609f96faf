// Social: PvP, friends, guild, achievements, the user profile, the sub menu and the adventure (story scenes).
// Each test starts at home (Game.StartToHome, or back home from where an earlier test left the game), goes
// through the game's own buttons with the server stand-in answering, and checks what the game's code computed
// and which APIs it called.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Marine.Menu;
using Marine.Menu.Home;
using Xunit;

namespace Marine.Tests
{
	[Collection("EngineLoop")]
	public class SocialTests
	{
		readonly ConcurrentQueue<string> calls = new ConcurrentQueue<string>();

		public SocialTests()
		{
			Game.Setup();
			Game.Server.Log = line => calls.Enqueue(line.Split(' ')[0]);
		}

		/// <summary>The APIs called since the last look, in order. (The server notes a call just after it has sent the
		/// answer, so the last note may come a moment after the game has the answer: this waits a few frames for the notes
		/// to settle.)</summary>
		List<string> Calls()
		{
			for (int count = -1, tries = 0; count != calls.Count && tries < 10; tries++)
			{
				count = calls.Count;
				EngineLoop.Tick();
			}
			var list = new List<string>();
			string api;
			while (calls.TryDequeue(out api)) list.Add(api);
			return list;
		}

		static MenuManager Menus { get { return SingletonMonoBehaviour<MenuManager>.Instance; } }

		/// <summary>The menu scene T once it is on show, no scene change is under way and the scene before has gone.</summary>
		static T Scene<T>() where T : MenuSceneBase
		{
			Game.RunUntil(() => Menus != null && !Menus.IsChangeScene && MenuManager.PreviousMenu is T && MenuManager.PreviousMenu.gameObject.activeInHierarchy
				&& MenuManager.LoadedScenes.All(m => m == MenuManager.PreviousMenu || m.IsDeactiveScene), typeof(T).Name);
			return (T)MenuManager.PreviousMenu;
		}

		/// <summary>Home, at the start or back from where an earlier test left the game.</summary>
		HomeManager Home()
		{
			Game.StartToHome();
			if (!(MenuManager.PreviousMenu is HomeManager))
			{
				Marine.PopupWindowManager.CloseAll();
				EngineLoop.RunUntil(() => !Marine.PopupWindowManager.IsOpened, 120);
				MenuManager.ToHomeMenu();
			}
			var home = Scene<HomeManager>();
			Calls();
			return home;
		}

		static FooterPresenter Footer(HomeManager home) { return Game.Get<FooterPresenter>(home, "footer"); }

		static readonly Dictionary<Button, float> lastTaps = new Dictionary<Button, float>();

		/// <summary>Taps the button as a player does (Game.Tap); a button takes one tap each half second
		/// (OnClickAsObservableWithTime), so a second tap of the same button waits as the player would.</summary>
		static void Tap(Button button)
		{
			float last;
			if (lastTaps.TryGetValue(button, out last)) EngineLoop.RunUntil(() => Time.time - last > 0.6f, 60);
			lastTaps[button] = Time.time;
			Game.Tap(button);
			EngineLoop.Tick();
		}

		/// <summary>The popup T open in a popup window (the window holds it; popups a popup refers to are not it). GetComponents:
		/// a scene-made object asked for a component it lacks would give one.</summary>
		static T OpenPopup<T>() where T : Component
		{
			return UnityEngine.Object.FindObjectsOfType<T>().LastOrDefault(p => p.transform.parent != null && p.transform.parent.GetComponents<Marine.PopupWindow>().Length > 0);
		}

		/// <summary>Waits for the popup T to be open in a popup window.</summary>
		static T Popup<T>() where T : Component
		{
			Game.RunUntil(() => OpenPopup<T>() != null, typeof(T).Name);
			return OpenPopup<T>();
		}

		/// <summary>The message of the simple popup on show, which the player then closes.</summary>
		static string CloseMessage()
		{
			var popup = Popup<SimplePopupPresenter>();
			var view = Game.Get<SimplePopupView>(popup, "view");
			var text = view.MainLabel.text;
			Tap(view.OkButton.Button());
			Game.RunUntil(() => popup == null, "the message to close");
			return text;
		}

		/// <summary>Answers yes to the yes/no popup on show.</summary>
		static void Yes()
		{
			var popup = Popup<Marine.Menu.Popup.SimpleYesNoPopupPresenter>();
			Tap(Game.Get<Marine.Menu.Popup.SimpleYesNoPopupView>(popup, "view").YesButton);
			Game.RunUntil(() => popup == null, "the question to close");
		}

		/// <summary>Runs frames until the server has answered what the game asked and the screen has settled.</summary>
		static void Settle(int frames = 30) { EngineLoop.RunUntil(() => false, frames); }

		static Marine.Menu.Friend.FriendManager Friends(HomeManager home)
		{
			Tap(Game.Get<Button>(Footer(home), "friendButton"));
			return Scene<Marine.Menu.Friend.FriendManager>();
		}

		static Marine.Menu.Friend.FriendPresenterBase Page(Marine.Menu.Friend.FriendManager friends, int tab)
		{
			var tabs = Game.Get<List<TabManager.TabData>>(Game.Get<TabManager>(friends, "tabManager"), "tabDataList");
			Tap(tabs[tab].tabButton.Button);
			var page = tabs[tab].page.GetComponent<Marine.Menu.Friend.FriendPresenterBase>();
			Game.RunUntil(() => page.gameObject.activeInHierarchy, "tab " + tab);
			return page;
		}

		static List<Marine.Menu.Friend.FriendButton> Rows(Marine.Menu.Friend.FriendPresenterBase page, int count)
		{
			var items = Game.Get<ScrollAssistant<Marine.Menu.Friend.FriendButton>>(page, "scroll").Items;
			Game.RunUntil(() => items.Count == count, count + " rows");
			return items;
		}

		[Fact]
		public void FriendsListDetailRemoveApproveCancelSearchAndRequest()
		{
			var friends = Friends(Home());
			Assert.Equal(new[] { "friend" }, Calls());
			var model = SingletonClass<FriendModelManager>.Instance;
			var list = (Marine.Menu.Friend.FriendListPresenter)Game.Get<Marine.Menu.Friend.FriendPresenterBase[]>(friends, "presenters")[0];
			var count = Game.Get<Text>(list, "FriendNum");
			Assert.Equal("2/30", count.text);
			var rows = Rows(list, 2);
			Assert.Equal("Admiral Kato", Game.Get<Text>(rows[0], "userName").text);

			// a long press on a friend shows the friend's detail
			Game.Press(Game.Get<Button>(rows[0], "button"), () => Game.OpenPopup<DetailFriendPopupPresenter>() != null, "the friend's detail");
			var detail = Popup<DetailFriendPopupPresenter>();
			Assert.Equal(new[] { "friend_detail" }, Calls());
			Tap(Game.Get<DetailFriendPopupView>(detail, "view").CloseButton2);
			Game.RunUntil(() => detail == null, "the detail to close");

			// remove the first friend: select, OK, confirm, the result
			Tap(Game.Get<Button>(rows[0], "button"));
			Tap(list.View.OKButton.Button());
			Yes();
			CloseMessage();
			Assert.Equal(new[] { "friend_remove" }, Calls());
			Assert.Equal("1/30", count.text);
			Assert.DoesNotContain(model.FriendList, f => f.Name == "Admiral Kato");

			// approve the first request from another player
			var permit = Page(friends, 1);
			Assert.Equal(new[] { "friend_approval_list" }, Calls());
			var waiting = model.ApprovalCount.Value;
			Rows(permit, model.ApprovalList.Length);
			var first = model.ApprovalList[0];
			Tap(permit.View.OKButton.Button());
			Yes();
			CloseMessage();
			Assert.Equal(new[] { "friend_approval" }, Calls());
			Assert.Equal(waiting - 1, model.ApprovalCount.Value);
			Assert.DoesNotContain(first, model.ApprovalList);

			// cancel the player's own request
			var apply = Page(friends, 2);
			Assert.Equal(new[] { "friend_request_list" }, Calls());
			var sent = Rows(apply, model.RequestList.Length);
			Tap(Game.Get<Button>(sent[0], "button"));
			Tap(apply.View.OKButton.Button());
			Yes();
			CloseMessage();
			Assert.Equal(new[] { "friend_request_cancel" }, Calls());
			Assert.False(sent[0].gameObject.activeInHierarchy);

			// search a code and send the found player a request
			var search = (Marine.Menu.Friend.FriendSearchPresenter)Page(friends, 3);
			Game.Get<InputField>(search, "input").text = "20000000009";
			Tap(Game.Get<Button>(search, "searchButton"));
			Game.RunUntil(() => model.SearchFriend != null && search.View.OKButton.Enable, "the search");
			Assert.Equal(new[] { "friend_search_id" }, Calls());
			Assert.Equal("Admiral Vance", model.SearchFriend.Name);
			Tap(search.View.OKButton.Button());
			Yes();
			CloseMessage();
			Assert.Equal(new[] { "friend_request" }, Calls());
		}

		[Fact]
		public void FriendSearchRefusesAnEmptyCodeTheOwnCodeAndAFriendsCodeWithoutAskingTheServer()
		{
			var friends = Friends(Home());
			Calls();
			var search = (Marine.Menu.Friend.FriendSearchPresenter)Page(friends, 3);
			var input = Game.Get<InputField>(search, "input");
			var friendCode = SingletonClass<FriendModelManager>.Instance.FriendList[0].FriendCode;
			foreach (var entered in new[] { "", SingletonClass<GameModel>.Instance.PlayerModel.Code, friendCode, "123" })
			{
				input.text = entered;
				Tap(Game.Get<Button>(search, "searchButton"));
				var message = CloseMessage();
				var expected = entered == "" || entered == "123" ? VELBEVEX.Text.Friend.CodeIsError
					: entered == friendCode ? VELBEVEX.Text.Friend.CodeIsAlreadyFriend : VELBEVEX.Text.Friend.CodeIsMine;
				Assert.Equal(VELBEVEX.Text.TextManager.Get(expected), message);
			}
			Assert.Empty(Calls());
			Assert.False(search.View.OKButton.Enable);
		}

		static Marine.Menu.PvP.Top.PvPTopManager PvPTop(HomeManager home)
		{
			Tap(Game.Get<FooterButtonView>(Footer(home), "pvpButton").NextButton);
			return Scene<Marine.Menu.PvP.Top.PvPTopManager>();
		}

		static Marine.Menu.PvP.Top.PvPTopView TopView(Marine.Menu.PvP.Top.PvPTopManager top)
		{
			return Game.Get<Marine.Menu.PvP.Top.PvPTopView>(Game.Get<Marine.Menu.PvP.Top.PvPTopPresenter>(top, "pvpTopPresenter"), "view");
		}

		static Marine.Menu.PvP.PvPModelManager PvP { get { return SingletonClass<Marine.Menu.PvP.PvPModelManager>.Instance; } }

		[Fact]
		public void PvPTopShowsTheOpponentsAndRenewsThemForIngots()
		{
			var top = PvPTop(Home());
			Assert.Equal(new[] { "pvp" }, Calls());
			Assert.True(PvP.IsOpen);
			var view = TopView(top);
			Assert.Equal(new[] { 1, 2, 3 }, view.EnemyButton.Select(b => b.Id));
			Assert.Equal(new[] { "Admiral Vance", "Admiral Mori", "Admiral Kato" },
				view.EnemyButton.Select(b => Game.Get<Marine.Menu.PvP.PvPEnemyTopButtonView>(b, "view").AccountName.text));
			// the PvP tickets as the pvp answer left them: 5 of 5, full, in the highlight colour
			Assert.Equal(string.Format("<color={0}>05</color> / 05", MenuConfig.HighColorCode), Game.Get<Text>(view.StaminaView, "fuelCount").text);

			// new opponents for ingots: the price asked, then the list renewed and read again
			Tap(view.ReloadButton);
			var confirm = Popup<Marine.Menu.Popup.ConfirmUseIngotPopupPresenter>();
			Tap(Game.Get<Marine.Menu.Popup.ConfirmUseIngotPopupView>(confirm, "view").ReloadButton);
			Game.RunUntil(() => confirm == null, "the price popup to close");
			Assert.Equal(new[] { "pvp_list_update", "pvp" }, Calls());
			Assert.Equal(new[] { 1, 2, 3 }, view.EnemyButton.Select(b => b.Id));
		}

		[Fact]
		public void PvPOpponentConfirmFormationBattleAndResult()
		{
			var top = PvPTop(Home());
			Calls();
			var opponent = TopView(top).EnemyButton[0];
			Tap(opponent.Button);
			var confirm = Scene<Marine.Menu.PvP.Confirm.PvPConfirmManager>();
			Assert.Equal(new[] { "pvp_sally_info" }, Calls());
			Assert.Equal(1, PvP.StageInfoModel.EnemyId);
			Assert.Equal("Admiral Vance", PvP.StageInfoModel.Enemy.Name);
			var view = Game.Get<Marine.Menu.PvP.Confirm.PvPConfirmView>(Game.Get<object>(confirm, "pvpConfirmPresenter"), "view");
			Assert.True(view.OkButton.Enable);

			// a press held on the flagship of the fleet shown: its detail with its status, its skills by name (the flagship's,
			// its own, one empty, its crew's, its parts'), closed back to the detail, then to the confirmation
			var shown = view.MyFleetInfo.ShipGroup.OrderBy(g => g.transform.localPosition.x).ElementAt(1);
			Game.Press(Game.Get<Button>(Game.Get<object>(Game.Get<object>(shown, "middleShip"), "view"), "button"),
				() => OpenPopup<Marine.Menu.Popup.DetailShipPopupPresenter>() != null, "the ship's detail");
			var detail = Game.Get<Marine.Menu.Popup.DetailShipPopupView>(OpenPopup<Marine.Menu.Popup.DetailShipPopupPresenter>(), "view");
			Assert.Equal(new[] { "47", "41", "58", "28", "53", "47", "36", "38", "29" }, Game.Get<Text[]>(detail, "status").Select(t => t.text));
			Tap(detail.SkillDetailButton);
			var skills = Popup<Marine.Menu.Popup.DetailShipSkillPopupPresenter>();
			Assert.Equal(new[] { "Vanguard", "Torpedo Salvo", "Common.SkillNone", "Command", "Skill 3011" },
				skills.GetComponentsInChildren<DetailSkillButtonView>().Select(v => Game.Get<Text>(v, "skillNameAndType").text.Split("</color> ")[1]));
			Tap(Game.Get<Marine.Menu.Popup.DetailShipSkillPopupView>(skills, "view").CloseButton);
			Game.RunUntil(() => skills == null && OpenPopup<Marine.Menu.Popup.DetailShipPopupPresenter>() != null, "the skills to close back to the detail");
			Tap(detail.CloseButton);
			Game.RunUntil(() => detail == null, "the ship's detail to close");

			// the formation of the fleet shown: another one picked, the server told, and back to the confirmation
			Tap(Game.Get<Button>(shown.GetFormation(), "button"));
			var formation = Game.Get<object>(Scene<Marine.Menu.PvP.Formation.PvPFormationManager>(), "formationPresenter");
			var fleet = SingletonClass<GameModel>.Instance.FleetModelList[SingletonClass<Marine.Menu.Sally.SallyModelManager>.Instance.CurrentFleetIndex];
			var formations = SingletonClass<GameModel>.Instance.FormationModelList.Values.ToList();
			var other = formations.FindIndex(f => f.MasterId != fleet.FormationId);
			Tap(Game.Get<List<TabManager.TabData>>(Game.Get<TabManager>(formation, "tabManager"), "tabDataList")[other].tabButton.Button);
			Tap(Game.Get<Marine.Menu.Sally.Formation.FormationView>(formation, "view").OkButton);
			confirm = Scene<Marine.Menu.PvP.Confirm.PvPConfirmManager>();
			Assert.Equal(new[] { "fleet_formation_update" }, Calls());
			Assert.Equal(formations[other].MasterId, fleet.FormationId);

			// the battle: the opponent, the fleet and its formation go to the server, the result comes back
			view = Game.Get<Marine.Menu.PvP.Confirm.PvPConfirmView>(Game.Get<object>(confirm, "pvpConfirmPresenter"), "view");
			System.Text.Json.Nodes.JsonNode play = null;
			Action<string, string> record = (api, json) => { if (api == "battle_pvp_play") play = System.Text.Json.Nodes.JsonNode.Parse(json); };
			Game.Server.Received += record;
			Tap(view.OkButton.Button());
			Game.RunUntil(() => Game.Find<Marine.Battle.UI.BattleUIManager>() != null, "the battle");
			Game.Server.Received -= record;
			Assert.Equal(new[] { 1, fleet.Id, fleet.FormationId }, new[] { "enemy_id", "fleet_id", "formation_id" }.Select(k => (int)play[k]));
			Assert.Equal(Marine.Battle.BattleModel.BattleType.PvP, SingletonClass<Marine.Battle.BattleModel>.Instance.CurrentBattleType);
			Game.RunUntil(() => PvP.HasRewardList, "the battle's result");
			Assert.Equal(new[] { "battle_pvp_play", "battle_pvp_result" }, Calls());
			Assert.Equal(1500, PvP.BattleRewardList.Single().RankingPoint);

			// the player skips to the result screen (the battle data allows it)
			var ui = Game.Find<Marine.Battle.UI.BattleUIManager>();
			Settle();
			Tap(Game.Get<Button>(ui, "skipButton"));
			Game.RunUntil(() => Game.Find<Marine.Battle.Result.BattleResultManager>() != null, "the result screen");

			// the result screen: the rank, the ships, then PvP's own result, the points of the result call counted up
			var result = Game.Find<Marine.Battle.Result.BattleResultManager>();
			Game.ResultTo(result, "RankShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "ShipIconShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "OriginalResultShown");
			var points = Game.Get<Text>(Game.Get<Marine.Battle.Result.BattlePvpResultController>(result, "pvpResultController"), "bonusRankingPointText");
			Game.RunUntil(() => points.text == "6", "the bonus points");
			// its last OK: back to the PvP top (after a loss the battle's manual shows first, which the player closes)
			Game.LeaveResult(result);
			Scene<Marine.Menu.PvP.Top.PvPTopManager>();
			Assert.Equal(new[] { "pvp" }, Calls());
			// the reward reached by the battle's points, then the list of rewards is done with
			var reward = Popup<Marine.Menu.Popup.PvPRewardPopupPresenter>();
			var rewardView = Game.Get<Marine.Menu.Popup.PvPRewardPopupView>(reward, "view");
			Assert.Single(rewardView.ItemArea.GetComponentsInChildren<ItemIcon>());
			Tap(rewardView.CloseButton);
			Game.RunUntil(() => !PvP.HasRewardList, "the rewards to be shown");
		}

		[Fact]
		public void PvPRankingNowAndPreviousAndTheRewardLists()
		{
			var top = PvPTop(Home());
			Calls();
			Tap(TopView(top).RankingButton);
			var ranking = Scene<Marine.Menu.PvP.Ranking.PvPRankingManager>();
			Assert.Equal(new[] { "pvp_ranking_info" }, Calls());
			var presenter = Game.Get<Marine.Menu.PvP.Ranking.PvPRankingPresenter>(ranking, "pvpRankingPresenter");
			Assert.Equal(3, ranking.GetComponentsInChildren<TabButton>().Length);
			var around = PvP.GetRankingInfoModel(2, Marine.Menu.PvP.PvPRankingInfoModel.DisplayType.AroundMe);
			var rows = Game.Get<ScrollAssistant<RankingButton>>(presenter, "scroll").Items;
			Game.RunUntil(() => rows.Count == around.RankingList.Length, "the ranking rows");

			// the top players of this grade, then the previous season's ranking
			Tap(Game.Get<Marine.Menu.PvP.PvPRankingHeaderInfoPresenter>(presenter, "headerInfo").TabButon[0]);
			Game.RunUntil(() => PvP.GetRankingInfoModel(2, Marine.Menu.PvP.PvPRankingInfoModel.DisplayType.TopRanker) != null, "the top players");
			Assert.Equal(new[] { "pvp_ranking_info" }, Calls());
			var tabs = Game.Get<List<RankingTabButton>>(presenter, "tabs");
			Tap(tabs[2].Button);
			Game.RunUntil(() => PvP.HasPreviousRanking, "the previous ranking");
			Assert.Equal(new[] { "pvp_ranking_previous" }, Calls());
			Game.RunUntil(() => rows.Count == PvP.RankingPreviousModel.RankingList.Length, "the previous ranking's rows");

			// back to the top (its opponents kept), then the rewards: by points, then by ranking
			Tap(Game.Get<Button>(SingletonMonoBehaviour<MenuCommon>.Instance, "backButton"));
			top = Scene<Marine.Menu.PvP.Top.PvPTopManager>();
			Assert.Empty(Calls());
			Tap(TopView(top).RewardListButton);
			var rewards = Scene<Marine.Menu.PvP.Reward.PvPRewardManager>();
			Assert.Equal(new[] { "pvp_point_reward" }, Calls());
			Assert.Equal(1250, PvP.GetPointRewardModel(2).RankingPoint);
			Assert.Equal(3, rewards.GetComponentsInChildren<PointRewardButton>().Length); // its rows, no row template
			var rewardTabs = Game.Get<List<TabButton>>(Game.Get<Marine.Menu.PvP.Reward.PvPRewardPresenter>(rewards, "pvpRewardPresenter"), "tabs");
			Assert.Empty(Game.Get<TabManager>(Game.Get<Marine.Menu.PvP.Reward.PvPRewardPresenter>(rewards, "pvpRewardPresenter"), "tabManager").GetComponentsInChildren<TabButton>());
			Tap(rewardTabs[1].Button);
			Game.RunUntil(() => PvP.GetRankingRewardModel(2) != null, "the ranking rewards");
			Assert.Equal(new[] { "pvp_ranking_reward" }, Calls());
			Assert.Equal(1, PvP.GetRankingRewardModel(2).RewardList[0].TopRanking);
		}

		[Fact]
		public void PvPTicketsRecoverOverTimeOnTheTop()
		{
			// the pvp answer: one ticket used, full again in five seconds (a PvP ticket takes 1800 s, so it is the last
			// one recovering)
			var home = Home();
			var pvp = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "pvp.json")));
			pvp["player"]["stamina"][1]["current_value"] = 4;
			pvp["player"]["stamina"][1]["complete_recovery_time"] = SingletonClass<TimeManager>.Instance.GetCurrentTime() + 5;
			Game.Server.SetAnswer("pvp", pvp.ToJsonString());
			Marine.Menu.PvP.Top.PvPTopManager top;
			try { top = PvPTop(home); }
			finally { Game.Server.SetAnswer("pvp", null); }
			var fuel = Game.Get<Text>(TopView(top).StaminaView, "fuelCount");
			var tickets = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Pvp);
			Assert.Equal(4, tickets.CurrentValue);
			Assert.Equal("04 / 05", fuel.text);
			Game.RunUntil(() => tickets.CurrentValue == 5, "the ticket to recover", 10);
			EngineLoop.Tick();
			Assert.Equal(string.Format("<color={0}>05</color> / 05", MenuConfig.HighColorCode), fuel.text);
			Assert.True(tickets.IsMaxRecovery);
		}

		static Marine.Menu.Achievement.AchievementManager Achievements(HomeManager home)
		{
			Tap(Game.Get<Button>(Footer(home), "achievementButton"));
			return Scene<Marine.Menu.Achievement.AchievementManager>();
		}

		static Marine.Menu.Achievement.AchievementModel Missions { get { return SingletonClass<Marine.Menu.Achievement.AchievementModel>.Instance; } }

		static List<Marine.Menu.Achievement.MissionContentsPresenter> MissionRows(Marine.Menu.Achievement.MissionPresenter list, int count)
		{
			var rows = Game.Get<ScrollAssistant<Marine.Menu.Achievement.MissionContentsPresenter>>(list, "scroll").Items;
			Game.RunUntil(() => rows.Count == count, count + " missions");
			return rows;
		}

		[Fact]
		public void AchievementsListReceiveOneAndTheLevelUp()
		{
			var achievements = Achievements(Home());
			Assert.Equal(new[] { "achievement" }, Calls());
			var list = Game.Get<Marine.Menu.Achievement.MissionPresenter>(achievements, "achievementPresenter");
			Assert.Equal(3, achievements.GetComponentsInChildren<TabButton>().Length);
			// the achievements, the one done first; a badge a list counts the done ones
			var rows = MissionRows(list, 2);
			Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.MissionId));
			Assert.Equal(new[] { 1, 0, 0 }, new[] { Missions.AchievementClearNum.Value, Missions.TaskClearNum.Value, Missions.SpecialTaskClearNum.Value });
			MissionRows(Game.Get<Marine.Menu.Achievement.MissionPresenter>(achievements, "taskPresenter"), 1);
			var view = Game.Get<Marine.Menu.Achievement.MissionView>(list, "view");
			Assert.True(view.ReceiveButton.gameObject.activeSelf);

			// receive the first one's reward: the reward, then the level it brought
			var level = SingletonClass<GameModel>.Instance.PlayerModel.Level;
			Tap(view.ReceiveButton);
			var received = Popup<Marine.Menu.Achievement.AchievementReceivePopupPresenter>();
			Assert.Equal(new[] { "achievement_get" }, Calls());
			Assert.Equal(0, Missions.AchievementClearNum.Value);
			Tap(Game.Get<Marine.Menu.Achievement.AchievementReceivePopupView>(received, "view").CloseButton);
			var levelup = Popup<Marine.Menu.Achievement.AchievementLevelupPopupPresenter>();
			var levelView = Game.Get<Marine.Menu.Achievement.AchievementLevelupPopupView>(levelup, "view");
			Assert.Equal("42", Game.Get<Text>(levelView, "currentCostMax").text);
			Assert.Equal("102", Game.Get<Text>(levelView, "currentStaminaMax").text);
			Assert.Equal(level + 1, SingletonClass<GameModel>.Instance.PlayerModel.Level);
			Tap(levelView.CloseButton);
			Game.RunUntil(() => levelup == null, "the level-up to close");
			// the list as the server now has it, by how far each one is done: 20 of 30, then 5 of 10
			Assert.Equal(new[] { 2, 3 }, MissionRows(list, 2).Select(r => r.MissionId));

			// nothing is left to receive: receive-all is off and says so
			var all = Game.Get<CommonButton>(achievements, "allReceiveButton");
			Assert.False(all.Enable);
			Tap(all.Button());
			Assert.Equal(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Achievement.ReceiveAllErrorMessage), CloseMessage());
			Assert.Empty(Calls());
		}

		[Fact]
		public void AchievementsReceiveAll()
		{
			var achievements = Achievements(Home());
			Calls();
			var all = Game.Get<CommonButton>(achievements, "allReceiveButton");
			Assert.True(all.Enable);
			Tap(all.Button());
			var received = Popup<Marine.Menu.Achievement.AchievementReceivePopupPresenter>();
			Assert.Equal(new[] { "achievement_get_all" }, Calls());
			Assert.False(Missions.IsReceiveAll);
			Tap(Game.Get<Marine.Menu.Achievement.AchievementReceivePopupView>(received, "view").CloseButton);
			Game.RunUntil(() => received == null, "the rewards to close");
			Settle();
			// no level came with it, so no level-up shows; nothing is left to receive
			Assert.Null(OpenPopup<Marine.Menu.Achievement.AchievementLevelupPopupPresenter>());
			Assert.False(all.Enable);
		}

		static Marine.Menu.UserProfile.UserProfileSceneManager Profile()
		{
			var header = SingletonMonoBehaviour<MenuCommon>.Instance.Header;
			Tap(Game.Get<MenuHeaderView>(header, "view").UserProfileButton);
			return Scene<Marine.Menu.UserProfile.UserProfileSceneManager>();
		}

		static Marine.Menu.UserProfile.UserProfileView ProfileView(Marine.Menu.UserProfile.UserProfileSceneManager profile)
		{
			return Game.Get<Marine.Menu.UserProfile.UserProfileView>(Game.Get<Marine.Menu.UserProfile.UserProfilePresenter>(profile, "presenter"), "view");
		}

		static void Enter(InputField field, string text)
		{
			field.text = text;
			field.onEndEdit.Invoke(field.text);
			EngineLoop.Tick();
		}

		[Fact]
		public void ProfileRenameAndDescription()
		{
			Home();
			var view = ProfileView(Profile());
			Assert.Equal(new[] { "profile" }, Calls());
			Assert.Equal("Hello.", view.DescriptionInputField.text);

			// the name: leading spaces dropped; the server's name is kept and shown everywhere
			Enter(view.NameInputField, "  Captain");
			Assert.Equal("Captain", view.NameInputField.text);
			Game.RunUntil(() => SingletonClass<GameModel>.Instance.PlayerModel.Name == "Captain", "the new name");
			Assert.Equal(new[] { "profile_rename" }, Calls());

			// the description: line breaks dropped, the server's text shown
			Enter(view.DescriptionInputField, "Steel and\nsteam.");
			Game.RunUntil(() => view.DescriptionInputField.text == "Steel and steam.", "the new description");
			Assert.Equal(new[] { "profile_description_update" }, Calls());
		}

		[Fact]
		public void ProfileRefusesAnEmptyNameAndKeepsTheOld()
		{
			Home();
			var view = ProfileView(Profile());
			Calls();
			var name = view.NameInputField.text;
			Enter(view.NameInputField, " 　 ");
			Assert.Equal(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.UserProfile.NameEditWarning), CloseMessage());
			Assert.Equal(name, view.NameInputField.text);
			Assert.Empty(Calls());
		}

		[Fact]
		public void ProfileIconBuyAndChange()
		{
			Home();
			var view = ProfileView(Profile());
			Calls();
			Tap(view.ChangeIconButton);
			var change = Scene<Marine.Menu.UserProfile.ProfileIconChange.ProfileIconChangeManager>();
			Assert.Equal(new[] { "profile_icon_info" }, Calls());
			var presenter = Game.Get<Marine.Menu.UserProfile.ProfileIconChange.ProfileIconChangePresenter>(change, "presenter");
			var icons = Game.Get<ScrollAssistant<Marine.Menu.UserProfile.ProfileIconChange.ProfileIconButton>>(presenter, "scroll").Items;
			Game.RunUntil(() => icons.Count == 3, "the three icons");
			var ingot = Game.Get<Text>(presenter, "ingot");
			Assert.Equal("1200", ingot.text);
			Func<int, Button> icon = id => Game.Get<Marine.Menu.UserProfile.ProfileIconChange.ProfileIconButtonView>(icons.Single(i => i.Id == id), "view").Button;

			// icon 2 is not owned: tapping it offers it for its ingots; bought, it is the player's icon
			Tap(icon(2));
			var buy = Popup<Marine.Menu.UserProfile.ProfileIconChange.Popup.BuyProfileIconPopupPresenter>();
			var yes = Game.Get<Marine.Menu.UserProfile.ProfileIconChange.BuyProfilePopupView>(buy, "view").YesButton;
			Assert.True(yes.Enable);
			Tap(yes.Button());
			Assert.Equal(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.UserProfile.BuyResultPopupText), CloseMessage());
			Assert.Equal(new[] { "profile_icon_buy" }, Calls());
			Assert.Equal("1080", ingot.text);
			Assert.Equal(2, SingletonClass<GameModel>.Instance.PlayerModel.IconId);

			// back to icon 1, which is owned: chosen and decided, the server is told and the profile shows again
			Tap(icon(1));
			Tap(Game.Get<Button>(presenter, "decisionButton"));
			Scene<Marine.Menu.UserProfile.UserProfileSceneManager>();
			Assert.Equal(new[] { "profile_icon_update", "profile" }, Calls());
			Assert.Equal(1, SingletonClass<GameModel>.Instance.PlayerModel.IconId);
		}

		static Marine.Menu.SubMenu.SubMenuManager SubMenu(HomeManager home)
		{
			Tap(Game.Get<Button>(Footer(home), "subMenuButton"));
			return Scene<Marine.Menu.SubMenu.SubMenuManager>();
		}

		static void TapMenu(Marine.Menu.SubMenu.SubMenuManager menu, Marine.Menu.SubMenu.ButtonType type)
		{
			var view = Game.Get<Marine.Menu.SubMenu.SubMenuView>(Game.Get<Marine.Menu.SubMenu.SubMenuPresenter>(menu, "subMenu"), "view");
			Tap(Game.Get<Marine.Menu.SubMenu.SubMenuView.ButtonData[]>(view, "buttons").Single(b => b.type == type).button);
		}

		[Fact]
		public void SubMenuOptionsChangeTheVolumesAndPushSettingsAndSaveThem()
		{
			var menu = SubMenu(Home());
			TapMenu(menu, Marine.Menu.SubMenu.ButtonType.Option);
			var option = Popup<Marine.Menu.SubMenu.Popup.OptionPresenter>();
			var view = Game.Get<Marine.Menu.SubMenu.Popup.OptionView>(option, "view");
			var saved = GameManager.UserSaveData;
			var bgm = (int)UserSaveData.SoundVolumeType.Bgm;
			var volume = Game.Get<Marine.Menu.SubMenu.Popup.VolumeSettingData[]>(view, "volumeSettings")[bgm];
			Assert.Equal(saved.SoundVolumes[bgm], (int)volume.slider.value);
			var before = saved.SoundVolumes[bgm];
			var push = saved.PushSettings[0];

			// the BGM one step down, the first push setting flipped, its on/off marks following
			Tap(volume.downButton);
			Assert.Equal(before - 1, saved.SoundVolumes[bgm]);
			var pushButton = Game.Get<Marine.Menu.SubMenu.Popup.PushSettingData[]>(view, "pushSettings")[0];
			Tap(pushButton.button);
			Assert.Equal(!push, saved.PushSettings[0]);
			Assert.Equal(!push, pushButton.on.activeSelf);
			Assert.Equal(push, pushButton.off.activeSelf);

			// closing saves them
			Tap(view.CloseButton);
			Game.RunUntil(() => option == null, "the options to close");
			var read = VELBEVEX.JsonSaveData<UserSaveData>.Load();
			Assert.Equal(before - 1, read.SoundVolumes[bgm]);
			Assert.Equal(!push, read.PushSettings[0]);
		}

		[Fact]
		public void SubMenuLoginBonusWithTodaysBonusTakenShowsTheBonusesAndIsLeftByTheBackButton()
		{
			// today's bonus taken (at login): the server has none pending
			var menu = SubMenu(Home());
			Game.Server.SetAnswer("home_login_bonus", System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "home_login_bonus.json"))
				.Replace("\"is_get_bonus\": true", "\"is_get_bonus\": false"));
			// the browser (not the claim scene): the event's tab and page, then back to the sub menu
			Marine.Menu.LoginBonus.LoginBonusMenuManager browser;
			try
			{
				TapMenu(menu, Marine.Menu.SubMenu.ButtonType.LoginBonus);
				browser = Scene<Marine.Menu.LoginBonus.LoginBonusMenuManager>();
			}
			finally { Game.Server.SetAnswer("home_login_bonus", null); }
			var tabs = Game.Get<List<TabManager.TabData>>(Game.Get<TabManager>(browser, "tabManager"), "tabDataList");
			Assert.Equal(browser.eventPresenter.gameObject, Assert.Single(tabs).page);
			Assert.True(browser.eventPresenter.gameObject.activeInHierarchy);
			Tap(Game.Get<Button>(SingletonMonoBehaviour<MenuCommon>.Instance, "backButton"));
			Scene<Marine.Menu.SubMenu.SubMenuManager>();
		}

		[Fact]
		public void SubMenuLoginBonusWithNoMonthlyRewardTodayShowsNoTotalRewardAndGoesHome()
		{
			// a bonus pending, but today's monthly stamp gives nothing and no login days are counted toward a total
			var menu = SubMenu(Home());
			var data = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "home_login_bonus.json")));
			data["login_bonus"]["normal_login_bonus"]["get_info"]["bonus_item"]["id"] = 0;
			data["login_bonus"]["normal_login_bonus"]["total_login_bonus"]["total_login_days"] = 0;
			Game.Server.SetAnswer("home_login_bonus", data.ToJsonString());
			var seen = Game.LoginBonusSeen.Count;
			try
			{
				TapMenu(menu, Marine.Menu.SubMenu.ButtonType.LoginBonus);
				Game.RunUntil(() => MenuManager.PreviousMenu is Marine.Menu.LoginBonus.LoginBonusManager, "the login bonus");
				// the monthly page stamps nothing and offers no total reward: it asks for a tap, then the other pages follow
				Game.RunUntil(() => { Game.TapThroughLoginBonus(); return MenuManager.PreviousMenu is HomeManager; }, "the home menu", 60f);
			}
			finally { Game.Server.SetAnswer("home_login_bonus", null); }
			Assert.Equal(new[] { "tap LoginBonusMonthlyPresenter", "popupGetPrefab x20 day 1", "tap LoginBonusEventPresenter", "tap LoginBonusVIPPresenter x5" },
				Game.LoginBonusSeen.Skip(seen));
			Scene<HomeManager>();
		}

		[Fact]
		public void SubMenuHelpShowsTheCategoriesAndTheirPages()
		{
			var menu = SubMenu(Home());
			// the help asset's pages (src/Resources/Help): three categories, the first with two entries
			TapMenu(menu, Marine.Menu.SubMenu.ButtonType.Help);
			var index = Popup<Marine.Menu.SubMenu.Popup.HelpIndexPopupPresenter>();
			var buttons = index.GetComponentsInChildren<Marine.Menu.SubMenu.Popup.HelpIndexButton>().Where(b => b.gameObject.activeSelf).ToArray();
			Assert.Equal(new[] { "Fleets", "Sorties", "Exercises" }, buttons.Select(b => Game.Get<Text>(b, "text").text));

			// the first category opens over the index with its entries in order
			Tap(buttons[0].Button);
			var contents = Popup<Marine.Menu.SubMenu.Popup.HelpContentsPopupPresenter>();
			var contentsView = Game.Get<Marine.Menu.SubMenu.Popup.HelpContentsPopupView>(contents, "view");
			Assert.Equal("Fleets", Game.Get<Text>(contentsView, "titleText").text);
			var texts = contents.GetComponentsInChildren<Text>().Select(t => t.text).ToList();
			Assert.True(texts.IndexOf("Forming") < texts.IndexOf("Six ships a fleet.") && texts.IndexOf("Six ships a fleet.") < texts.IndexOf("Formations"),
				string.Join("|", texts));
			Tap(contentsView.CloseButton);
			Game.RunUntil(() => contents == null, "the pages to close");
			Assert.NotNull(OpenPopup<Marine.Menu.SubMenu.Popup.HelpIndexPopupPresenter>());
			Tap(Game.Get<Marine.Menu.SubMenu.Popup.HelpIndexPopupView>(index, "view").CloseButton);
			Game.RunUntil(() => index == null, "the index to close");
		}

		[Fact]
		public void SubMenuSuccessionRegistersAPasswordOfSixAndShowsIt()
		{
			var menu = SubMenu(Home());
			Calls();
			TapMenu(menu, Marine.Menu.SubMenu.ButtonType.Succession);
			var succession = Popup<Marine.Menu.SubMenu.SuccessionPopup>();
			Assert.Equal(new[] { "user_transfer_info" }, Calls());
			var code = SingletonClass<GameModel>.Instance.PlayerModel.Code;
			Assert.Equal(code, Game.Get<Text>(succession, "userIdText").text);
			var ok = Game.Get<CommonButton>(succession, "okButton");
			var input = Game.Get<InputField>(succession, "inputField");

			// a password of other than six characters leaves OK off: tapped, it explains
			Enter(input, "12345");
			Assert.False(ok.Enable);
			Tap(ok.Button());
			var error = Popup<SimplePopupPresenter>();
			Tap(Game.Get<SimplePopupView>(error, "view").OkButton.Button());
			Game.RunUntil(() => error == null, "the explanation to close");
			Assert.Empty(Calls());

			// six: registered, and the result shows the id and the password to note down
			Enter(input, "a1b2c3");
			Assert.True(ok.Enable);
			Tap(ok.Button());
			var result = Popup<Marine.Menu.SubMenu.SuccessionResultPopup>();
			Assert.Equal(new[] { "user_transfer_register" }, Calls());
			Assert.Equal(code, Game.Get<Text>(result, "userId").text);
			Assert.Equal("a1b2c3", Game.Get<Text>(result, "password").text);
			Assert.True(SingletonClass<GameModel>.Instance.PlayerModel.IsPublish);
			Tap(Game.Get<Button>(result, "closeButton"));
			Game.RunUntil(() => result == null && succession == null, "the transfer popups to close");

			// registered once, the next registration asks before it overwrites
			TapMenu(menu, Marine.Menu.SubMenu.ButtonType.Succession);
			succession = Popup<Marine.Menu.SubMenu.SuccessionPopup>();
			Assert.Equal(new[] { "user_transfer_info" }, Calls());
			Enter(Game.Get<InputField>(succession, "inputField"), "d4e5f6");
			Tap(Game.Get<CommonButton>(succession, "okButton").Button());
			Yes();
			Popup<Marine.Menu.SubMenu.SuccessionResultPopup>();
			Assert.Equal(new[] { "user_transfer_register" }, Calls());
		}

		/// <summary>Runs a model's server call and the frames until it reports back.</summary>
		static void Load(Action<Action> call, string what)
		{
			var done = false;
			call(() => done = true);
			Game.RunUntil(() => done, what);
		}

		// The guild menu has no scene in the project (the footer's guild button names a scene "Guild" that nothing
		// declares), so the guild's job runs through its models, as that menu would drive them.
		[Fact]
		public void GuildSearchShowRequestMembersAndRoles()
		{
			Home();
			var guilds = new Marine.Menu.Guild.GuildModelManager();
			Load(done => guilds.LoadSearchTop(() => done(), null), "the guild search");
			Assert.Equal("Southern Cross", guilds.ApplyingGuild.Name);
			Assert.Equal(new long[] { 1002, 1003 }, guilds.SearchedGuildList.Select(g => g.Id));
			Load(done => guilds.LoadSearchName("Tide", () => done(), null), "the search by name");
			Assert.Equal("Morning Tide", guilds.SearchedGuildList[0].Name);
			Load(done => guilds.LoadSearchRecommend(Marine.Menu.Guild.GuildRecommendType.LowerMember, () => done(), null), "the recommended guilds");
			Assert.Equal(new[] { "guild_search_top", "guild_search_name", "guild_search_recommended" }, Calls());

			// the guild offered first shown: its description and members, the master among them; then the request to join it
			Load(done => guilds.LoadSearchTop(() => done(), null), "the guild search");
			var shown = guilds.SearchedGuildList[0];
			Assert.Null(shown.Description);
			Load(done => shown.LoadInfo(() => done(), null), "the guild's information");
			Assert.Equal("Sailing south together. Newcomers welcome!", shown.Description);
			Assert.Equal(3, shown.MemberList.Length);
			Assert.Equal(Marine.Menu.Guild.GuildMemberPosition.Master, shown.Master.Position);
			long joined = 0;
			Load(done => shown.LoadRequest(id => { joined = id; done(); }, null), "the request to join");
			Assert.Equal(1002, joined);
			Assert.Equal(new[] { "guild_search_top", "guild_info", "guild_request" }, Calls());

			// the player's guild: members with their roles, the roll rewards; a member made sub-master (refused by the server
			// first: told to the player and to the caller, the role kept), then master
			Load(done => guilds.LoadIndex(1001, () => done(), null), "the player's guild");
			var guild = guilds.Guild;
			Assert.Equal(2, guild.MaxSubmasterCount);
			Assert.Equal(new[] { Marine.Menu.Guild.GuildMemberPosition.Master, Marine.Menu.Guild.GuildMemberPosition.SubMaster, Marine.Menu.Guild.GuildMemberPosition.Normal },
				guild.MemberList.Select(m => m.Position));
			Assert.Equal(3, guild.RollList.Length);
			var member = guild.MemberList.First(m => m.Position == Marine.Menu.Guild.GuildMemberPosition.Normal);
			using (StartRuleTests.Answering(300001, "not now", () => { }))
				Load(done => member.LoadMembershipUpdate(Marine.Menu.Guild.GuildMemberPosition.SubMaster, null, () => done()), "the refused change to be reported");
			Assert.Equal("not now", CloseMessage());
			Assert.Equal(Marine.Menu.Guild.GuildMemberPosition.Normal, member.Position);
			Load(done => member.LoadMembershipUpdate(Marine.Menu.Guild.GuildMemberPosition.SubMaster, () => done(), null), "the new sub-master");
			Assert.Equal(Marine.Menu.Guild.GuildMemberPosition.SubMaster, member.Position);
			var master = guild.Master;
			Load(done => guild.LoasMasterChange(member, () => done(), null), "the new master");
			Assert.Same(member, guild.Master);
			Assert.Equal(Marine.Menu.Guild.GuildMemberPosition.Master, member.Position);
			Assert.Equal(Marine.Menu.Guild.GuildMemberPosition.Normal, master.Position);
			Assert.Equal(new[] { "guild", "guild_membership_update", "guild_master_change" }, Calls());
		}

		/// <summary>The player taps the screen (the mouse button goes down in the next frame).</summary>
		static void TapScreen()
		{
			Input.Tap(0);
			EngineLoop.Tick();
			EngineLoop.Tick();
		}

		// A story is watched again from the tree (home, sortie, tree, a node whose story has been read, its story
		// button), the story that src/Resources ships (Adventure/Data, its faces blank art).
		[Fact]
		public void AdventurePlaysItsLinesCharactersAndCaptionsAndEnds()
		{
			Tap(Game.Get<Button>(Footer(Home()), "sallyButton"));
			var sally = Game.Get<Marine.Menu.Sally.SallyTopView>(Scene<Marine.Menu.Sally.SallyTopManager>(), "view");
			Game.RunUntil(() => sally.ToTreeButton.interactable, "the sortie top's buttons");
			Tap(sally.ToTreeButton);
			var tree = Scene<Marine.Menu.Tree.TreeManager>();
			var node = SingletonClass<Marine.Menu.Tree.TreeModel>.Instance.SelectedCountryModel.SelectedPartsModel;
			Assert.Equal(1, node.ScenarioId);
			Assert.True(node.IsAlreadyRead);
			var movie = Game.Get<Marine.Menu.Tree.TreeFooterView>(Game.Get<Marine.Menu.Tree.TreeFooterPresenter>(tree, "footerPresenter"), "view").MovieButton;
			Assert.True(movie.gameObject.activeSelf);
			Tap(movie.Button());
			var scene = Scene<Marine.Menu.Adventure.AdventureManager>();
			// the story has no back button, and back never returns into it
			Assert.False(Game.Get<Button>(SingletonMonoBehaviour<MenuCommon>.Instance, "backButton").gameObject.activeSelf);
			Assert.False(MenuManager.IsThroughScene(scene.SceneName));
			var presenter = Game.Get<Marine.Menu.Adventure.AdventurePresenter>(scene, "presenter");
			var view = Game.Get<Marine.Menu.Adventure.AdventureView>(presenter, "view");
			var caption = Game.Get<Marine.Menu.Adventure.AdventureCaptionView>(Game.Get<Marine.Menu.Adventure.AdventureCaptionPresenter>(presenter, "caption"), "view").Text;
			Func<int, bool> shown = slot => Game.Get<Animator>(Game.Get<Marine.Menu.Adventure.AdventureCharacterView>(view.Characters[slot], "view"), "anime")
				.GetCurrentAnimatorStateInfo(1).IsName("Enable");
			Func<bool> waiting = () => Game.Get<GameObject>(view, "waitIcon").activeSelf;

			// the opening's caption, then the two characters come in and the first speaks
			Assert.Equal("The fleet sets out at dawn.", view.TopText.text);
			Game.RunUntil(() => view.NameText.text == "Captain Ito", "the first line");
			Assert.True(shown(0) && shown(1));
			// a tap shows the whole line at once, the next tap goes on
			TapScreen();
			Game.RunUntil(waiting, "the line to wait for a tap");
			Assert.Equal("All hands, to your stations.", caption.text);
			TapScreen();
			Game.RunUntil(() => view.NameText.text == "Captain Ito＆Lt. Mori", "both to speak");
			Game.RunUntil(waiting, "the line to wait for a tap", 5);
			Assert.Equal("Aye!", caption.text);
			// the second leaves, then a narrator's line with no name
			TapScreen();
			Game.RunUntil(() => caption.text == "The sea was calm." && waiting(), "the narration", 5);
			Assert.Equal("", view.NameText.text);
			Assert.False(shown(1));
			Assert.True(shown(0));

			// the last line waits for the tap that ends the story, which goes back to the tree
			Settle(60);
			Assert.True(MenuManager.PreviousMenu == scene && !Menus.IsChangeScene, "the story ended before its last tap");
			TapScreen();
			Scene<Marine.Menu.Tree.TreeManager>();
		}
	}
}
