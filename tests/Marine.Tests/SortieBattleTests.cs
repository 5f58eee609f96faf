// Sortie and battle. From home the player taps the sortie button, picks a stage (the story's area, the
// tree, the daily and competition stages), a friend's support, the fleet's formation and rations, confirms,
// and the battle scene plays the server's battle through the game's battle logic, UI and cut scenes, then
// the result screen shows the rank, ship states and rewards and the game goes back to the stage list.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Marine.Battle;
using Marine.Battle.Result;
using Marine.Menu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Marine.Tests
{
	[Collection("EngineLoop")]
	public class SortieBattleTests
	{
		static MenuSceneBase Current() { return MenuManager.PreviousMenu; }

		static void Wait(int frames) { EngineLoop.RunUntil(() => false, frames); }

		/// <summary>Runs until the menu shows scene T, loaded and with no change under way.</summary>
		static T Until<T>(string what, float seconds = 20f) where T : MenuSceneBase
		{
			Game.RunUntil(() => Current() is T && !SingletonMonoBehaviour<MenuManager>.Instance.IsChangeScene, what, seconds);
			Wait(30);
			return (T)Current();
		}

		/// <summary>The server's requests of one API (its decoded JSON) while `run` runs.</summary>
		static List<JsonNode> Requests(string api, Action run)
		{
			Game.Setup();
			var seen = new List<JsonNode>();
			Action<string, string> record = (name, json) => { if (name == api) lock (seen) seen.Add(JsonNode.Parse(json)); };
			Game.Server.Received += record;
			try { run(); }
			finally { Game.Server.Received -= record; }
			return seen;
		}

		/// <summary>The popup of type T that a popup window shows.</summary>
		static T Popup<T>() where T : Component
		{
			return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(p => p.GetComponentInParent<PopupWindow>() != null);
		}

		/// <summary>Home, then its sortie button.</summary>
		static Marine.Menu.Sally.SallyTopView ToSallyTop()
		{
			Game.StartToHome();
			if (!(Current() is Marine.Menu.Home.HomeManager))
			{
				MenuManager.ToHomeMenu();
				Until<Marine.Menu.Home.HomeManager>("home");
			}
			var footer = Game.Get<Marine.Menu.Home.FooterPresenter>(Current(), "footer");
			Game.Tap(Game.Get<Button>(footer, "sallyButton"));
			var top = Until<Marine.Menu.Sally.SallyTopManager>("the sortie top");
			var view = Game.Get<Marine.Menu.Sally.SallyTopView>(top, "view");
			Game.RunUntil(() => view.ToStoryButton.interactable, "the sortie top's buttons");
			return view;
		}

		/// <summary>The sortie top's story button: the area of the newest sea, its stages listed.</summary>
		static Marine.Menu.Stage.Area.AreaPresenter ToArea()
		{
			Game.Tap(ToSallyTop().ToStoryButton);
			var area = Until<Marine.Menu.Stage.Area.AreaManager>("the area");
			return Game.Get<Marine.Menu.Stage.Area.AreaPresenter>(area, "areaPresenter");
		}

		static Marine.Menu.Stage.Area.AreaView View(Marine.Menu.Stage.Area.AreaPresenter presenter)
		{
			return Game.Get<Marine.Menu.Stage.Area.AreaView>(presenter, "view");
		}

		

		/// <summary>The stage screen's sortie button, the friend list's decide button: the sortie confirm.</summary>
		static Marine.Menu.Sally.Confirm.SallyConfirmPresenter ToConfirm(CommonButton sortie)
		{
			Game.Tap(sortie.Button());
			var friend = Until<Marine.Menu.Sally.Friend.SallyFriendManager>("the friend list");
			var friends = Game.Get<Marine.Menu.Sally.Friend.SallyFriendPresenter>(friend, "friendPresenter");
			Game.Tap(Game.Get<Marine.Menu.Sally.Friend.SallyFriendView>(friends, "view").DecideButton.Button());
			return Game.Get<Marine.Menu.Sally.Confirm.SallyConfirmPresenter>(Until<Marine.Menu.Sally.Confirm.SallyConfirmManager>("the sortie confirm"), "fleetPresenter");
		}

		/// <summary>
		/// The confirm's sortie button with the server's battle (`playApi`) made skippable,
		/// then the battle UI's skip button: the result screen at its rank. Returns the play request.
		/// </summary>
		static JsonNode SkipToResult(Marine.Menu.Sally.Confirm.SallyConfirmPresenter confirm, string playApi, out BattleResultManager result)
		{
			var play = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", playApi + ".json")));
			play["player"]["is_skip"] = true;
			Game.Server.SetAnswer(playApi, play.ToJsonString());
			List<JsonNode> plays;
			try
			{
				plays = Requests(playApi, () =>
				{
					Game.Tap(Game.Get<Marine.Menu.Sally.Confirm.SallyConfirmView>(confirm, "view").SallyButton.Button());
					Game.RunUntil(() => Game.Find<Marine.Battle.UI.BattleUIManager>() != null, "the battle");
				});
			}
			finally
			{
				Game.Server.SetAnswer(playApi, null);
			}
			Wait(60);
			Game.Tap(Game.Get<Button>(Game.Find<Marine.Battle.UI.BattleUIManager>(), "skipButton"));
			Game.RunUntil(() => Game.Find<BattleResultManager>() != null, "the skipped battle's result", 30f);
			result = Game.Find<BattleResultManager>();
			Game.ResultTo(result, "RankShown");
			return plays.Single();
		}

		/// <summary>
		/// The battle from the confirm's sortie button: the battle UI at triple speed, until the result screen
		/// shows its rank.
		/// </summary>
		static BattleResultManager Battle(Marine.Menu.Sally.Confirm.SallyConfirmPresenter confirm)
		{
			Game.Tap(Game.Get<Marine.Menu.Sally.Confirm.SallyConfirmView>(confirm, "view").SallyButton.Button());
			Game.RunUntil(() => Game.Find<Marine.Battle.UI.BattleUIManager>() != null, "the battle");
			Wait(30);
			var speed = Game.Get<Button>(Game.Find<Marine.Battle.UI.BattleUIManager>(), "speedUpButton");
			Game.Tap(speed);
			Game.Tap(speed);
			Game.RunUntil(() => Game.Find<BattleResultManager>() != null, "the battle's result", 90f);
			var result = Game.Find<BattleResultManager>();
			Game.ResultTo(result, "RankShown");
			return result;
		}

		[Fact]
		public void ANewlyReleasedAreaShowsOnTheSeaMapAndTheWorldMapLeadsToAnotherSeasAreas()
		{
			// the server reports an area released: the story button opens the sea map, which plays the release
			var quest = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "quest.json")));
			quest["released_info"]["state"] = (int)Marine.Menu.Stage.ReleasedType.Area;
			Game.Setup();
			Game.Server.SetAnswer("quest", quest.ToJsonString());
			Marine.Menu.Stage.Sea.SeaManager seaScene;
			try
			{
				Game.Tap(ToSallyTop().ToStoryButton);
				seaScene = Until<Marine.Menu.Stage.Sea.SeaManager>("the sea map");
			}
			finally
			{
				Game.Server.SetAnswer("quest", null);
			}
			var world = Marine.Menu.Stage.World.WorldModel.Instance;
			Game.RunUntil(() => !world.ReleaseInfoModel.IsAreaReleased && !UIManager.IsForceBlock, "the release to play");
			var sea = Game.Get<object>(seaScene, "seaPresenter");
			var areas = Game.Get<List<Marine.Menu.Stage.Sea.SeaButton>>(sea, "seaButtons");
			Assert.Equal(world.DecisionSeaModel.SelectedDifficultyModel.AreaModels.Length, areas.Count);
			Assert.True(areas.Last().gameObject.activeSelf); // the released area, shown by the release

			// the world map: a button a sea of the server's world; another sea, decided: its sea map, an area a button
			// (cleared ones marked, the others with enemies about)
			Game.Tap(Game.Get<Marine.Menu.Stage.Sea.SeaView>(sea, "view").WorldMapButton.Button());
			var worldMap = Game.Get<object>(Until<Marine.Menu.Stage.World.WorldManager>("the world map"), "worldPresenter");
			var seas = Game.Get<ScrollAssistant<Marine.Menu.Stage.World.WorldSeaButton>>(worldMap, "scroll").Items;
			Assert.Equal(world.SeaModelList.Count, seas.Count);
			var other = seas.First(b => b.SeaId != world.DecisionSeaId);
			Game.Tap(Game.Get<Marine.Menu.Stage.TransColorButton>(other, "transColorButton").Button);
			Assert.Equal(other.SeaId, world.SelectedSeaId);
			Wait(40);
			Game.Tap(Game.Get<Marine.Menu.Stage.World.WorldView>(worldMap, "view").DecisionButton);
			sea = Game.Get<object>(Until<Marine.Menu.Stage.Sea.SeaManager>("the other sea's map"), "seaPresenter");
			Assert.Equal(other.SeaId, world.DecisionSeaId);
			var models = world.DecisionSeaModel.SelectedDifficultyModel.AreaModels;
			areas = Game.Get<List<Marine.Menu.Stage.Sea.SeaButton>>(sea, "seaButtons");
			Assert.Equal(models.Length, areas.Count);
			for (var i = 0; i < areas.Count; i++)
			{
				var cleared = models[i].State != Marine.Menu.Stage.Area.AreaState.NotCleared;
				Assert.Equal(cleared, Game.Get<Image>(Game.Get<object>(areas[i], "seaButtonActiveState"), "clearImage").gameObject.activeSelf);
				Assert.Equal(!cleared, Game.Get<CanvasGroup>(areas[i], "enemyRing").gameObject.activeSelf);
			}

			// an area button: that area's stage list
			var stages = Requests("quest_stage_list", () =>
			{
				Game.Tap(Game.Get<Marine.Menu.Stage.TransColorButton>(areas[1], "transColorButton").Button);
				Until<Marine.Menu.Stage.Area.AreaManager>("the area");
			});
			Assert.Equal(models[1].QuestId, (int)stages.Single()["quest_id"]);
		}

		[Fact]
		public void TheStoryButtonListsTheAreasStagesWithTheirStateRewardsAndEnemies()
		{
			List<JsonNode> stageRequests = null;
			Marine.Menu.Stage.Area.AreaPresenter area = null;
			stageRequests = Requests("quest_stage_list", () => area = ToArea());
			var view = View(area);

			// the decided sea's last area (at first the newest sea's), not yet cleared
			var model = Marine.Menu.Stage.World.WorldModel.Instance.DecisionSeaModel.SelectedDifficultyModel.AreaModels.Last();
			Assert.Equal(model.QuestId, (int)stageRequests.Single()["quest_id"]);
			Assert.Equal(model.AreaName, view.Title.text);
			Assert.Equal("0%", view.Suppress.text);

			// one button a stage; the first cleared, the others not
			var buttons = Game.Get<ScrollAssistant<Marine.Menu.Stage.Area.AreaStageButton>>(area, "scroll").Items;
			var a = model.AreaId;
			Assert.Equal(new[] { a + "-1 Coastal Patrol", a + "-2 Supply Line", a + "-3 Harbor Raid" },
				buttons.Select(b => Game.Get<Text>(Game.Get<object>(b, "view"), "stageName").text).ToArray());
			var cleared = buttons.Select(b => Game.Get<Image>(Game.Get<object>(b, "areaButtonActiveState"), "clearImage").gameObject.activeSelf).ToArray();
			Assert.Equal(new[] { true, false, false }, cleared);

			// an area not cleared opens on its last stage: its boss, enemies, fuel and rewards (area rewards in
			// the row, the rank and first clear rewards apart)
			var right = view.SallyRight;
			Assert.Equal(a + "-3 Harbor Raid", Game.Get<Text>(right, "title").text);
			Assert.True(Game.Get<GameObject>(right, "bossIcon").activeSelf);
			Assert.Equal(3, Game.Get<Text>(right, "enemyShips").text.Split('\n').Length);
			Assert.Equal("8", Game.Get<Text>(right, "needStamina").text);
			Assert.Equal(1, Game.Get<RectTransform>(right, "rewardBase").childCount);
			Assert.True(Game.Get<Marine.Menu.Sally.StageReward>(right, "clearRankReward").gameObject.activeSelf);
			Assert.True(view.OkButton.Enable);

			// tapping the first stage shows its data; the enemy button shows the enemy fleet in place of the rewards
			Game.Tap(buttons[0].Button);
			Assert.Equal(a + "-1 Coastal Patrol", Game.Get<Text>(right, "title").text);
			Assert.Equal(2, Game.Get<Text>(right, "enemyShips").text.Split('\n').Length);
			Game.Tap(Game.Get<Button>(right, "enemyButton"));
			Assert.True(Game.Get<GameObject>(right, "enemyLayer").activeSelf);
			Assert.False(Game.Get<GameObject>(right, "rewardLayer").activeSelf);
			Assert.DoesNotContain(Game.Get<Text>(right, "enemyShips").text.Split('\n'), string.IsNullOrWhiteSpace);
			Assert.False(string.IsNullOrWhiteSpace(Game.Get<Text>(right, "enemyFormation").text));
		}

		[Fact]
		public void ASortieTakesTheChosenFriendFormationAndRationIntoTheBattle()
		{
			var area = ToArea();
			var questId = Marine.Menu.Stage.World.WorldModel.Instance.DecisionSeaModel.SelectedDifficultyModel.SelectedAreaModel.QuestId;
			Game.Tap(View(area).OkButton.Button());

			// the friends of the server's list and an empty place, the first picked; a first tap on another (one not
			// yet a friend) picks it, a second goes on
			var friendScene = Until<Marine.Menu.Sally.Friend.SallyFriendManager>("the friend list");
			var friends = Game.Get<ScrollAssistant<Marine.Menu.Sally.Friend.FriendAccountButton>>(Game.Get<object>(friendScene, "friendPresenter"), "scroll").Items;
			var listed = Marine.Menu.Sally.SallyModelManager.Instance.FriendList.Count;
			Assert.True(listed > 1);
			Assert.Equal(listed + 1, friends.Count);
			var code = friends[2].Code;
			Game.Tap(friends[2].Button);
			Assert.True(Game.Get<GameObject>(friends[2], "selectedFrame").activeSelf);
			Assert.False(Game.Get<GameObject>(friends[0], "selectedFrame").activeSelf);
			Game.Tap(friends[2].Button);
			var confirm = Game.Get<Marine.Menu.Sally.Confirm.SallyConfirmPresenter>(Until<Marine.Menu.Sally.Confirm.SallyConfirmManager>("the sortie confirm"), "fleetPresenter");
			Assert.Equal(code, BattleModel.Instance.SelectedFriendModel.FriendCode);
			// a press held on a ship of the fleet: its detail's skills (the flagship's, its own, its crew's, its parts') by name
			// and its crew's and parts' rows, closed back to the detail, and again when opened a second time
			var own = confirm.GetComponentsInChildren<ShipIconMiddle>().First(i => Host.Program.OnScreen(i));
			Func<Marine.Menu.Popup.DetailShipPopupView> ownDetail = () => Popup<Marine.Menu.Popup.DetailShipPopupView>();
			Func<Marine.Menu.Popup.DetailShipSkillPopupView> ownSkills = () => Popup<Marine.Menu.Popup.DetailShipSkillPopupView>();
			Game.Press(own.GetComponentInChildren<Button>(), () => ownDetail() != null, "the own ship's detail");
			for (int i = 0; i < 2; i++)
			{
				Wait(40); // (a button takes one tap in half a second)
				Game.Tap(ownDetail().SkillDetailButton);
				Game.RunUntil(() => ownSkills() != null, "the own ship's skills");
				Assert.Equal(new[] { "Skill 14", "Main Battery Barrage", "Common.SkillNone", "Navigation", "Skill 3031" },
					ownSkills().GetComponentsInChildren<Marine.Menu.DetailSkillButtonView>().Select(v => Game.Get<Text>(v, "skillNameAndType").text.Split("</color> ")[1]));
				Assert.Equal(new[] { "Navigator Sato", "Radar Mk.I" },
					ownSkills().GetComponentsInChildren<Marine.Menu.Popup.ShipDetailCrewPartsSkillItem>().Select(r => Game.Get<Text>(r, "iconName").text));
				Game.Tap(ownSkills().CloseButton);
				Game.RunUntil(() => ownSkills() == null && ownDetail() != null, "the own ship's skills to close back to its detail");
			}
			Game.Tap(ownDetail().CloseButton);
			Game.RunUntil(() => ownDetail() == null, "the own ship's detail to close");

			// the formation icon: the formation screen, its second tab, OK (the fleet's formation is changed on the
			// server) and back
			Game.Tap(Game.Get<Button>(Game.Get<FormationIcon>(confirm, "formationIcon"), "button"));
			var formationScene = Until<Marine.Menu.Sally.Formation.FormationManager>("the formation screen");
			var formation = Game.Get<object>(formationScene, "formationPresenter");
			var tabs = Game.Get<System.Collections.IList>(Game.Get<object>(formation, "tabManager"), "tabDataList");
			var second = GameModel.Instance.FormationModelList.Values.ToList()[1].MasterId;
			Game.Tap(((TabManager.TabData)tabs[1]).tabButton.Button);
			Wait(40);
			var updates = Requests("fleet_formation_update", () =>
			{
				Game.Tap(Game.Get<Marine.Menu.Sally.Formation.FormationView>(formation, "view").OkButton);
				confirm = Game.Get<Marine.Menu.Sally.Confirm.SallyConfirmPresenter>(Until<Marine.Menu.Sally.Confirm.SallyConfirmManager>("the confirm again"), "fleetPresenter");
			});
			Assert.Equal(second, (int)updates.Single()["formation_id"]);

			// the first ration slot: the ration list, its first ration, back
			Game.Tap(Game.Get<Marine.Menu.RationIconSmall[]>(confirm, "rationIcon")[0].Button);
			var rationScene = Until<Marine.Menu.Sally.Ration.RationManager>("the ration list");
			var rations = Game.Get<ScrollAssistant<Marine.Menu.Sally.Ration.RationItemDetailButton>>(Game.Get<object>(rationScene, "rationPresenter"), "scroll").Items;
			var ration = rations[0].RationId;
			Game.Tap(rations[0].Button);
			confirm = Game.Get<Marine.Menu.Sally.Confirm.SallyConfirmPresenter>(Until<Marine.Menu.Sally.Confirm.SallyConfirmManager>("the confirm with a ration"), "fleetPresenter");

			// the sortie asks the server for the battle with all of it (a skippable one: skipped to its result)
			BattleResultManager result;
			var sent = SkipToResult(confirm, "battle_quest_play", out result);
			Assert.Equal(questId, (int)sent["quest_id"]);
			Assert.Equal(3, (int)sent["stage_id"]);
			Assert.Equal(GameModel.Instance.FleetModelList[0].Id, (int)sent["fleet_id"]);
			Assert.Equal(second, (int)sent["formation_id"]);
			Assert.Equal(new[] { ration }, sent["ration_ids"].AsArray().Select(n => (int)n).ToArray());
			Assert.Equal(code, (string)sent["friend_code"]);
			Game.TapResultNext(result);
			Game.ResultTo(result, "ShipIconShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "RewardsShown");
			// the helper's detail (asked of the server) offers a friend request: sent, then the stage list
			var details = Requests("friend_detail", () =>
			{
				Game.TapResultNext(result);
				Game.RunUntil(() => Popup<DetailFriendPopupPresenter>() != null, "the helper's detail");
			});
			Assert.Equal(code, (string)details.Single()["code"]);
			// a press held on a helper's ship: its detail (in a window of its own) with its status and radar chart, closed
			// back to the helper's
			var ship = Game.Get<Transform[]>(Game.Get<DetailFriendPopupView>(Popup<DetailFriendPopupPresenter>(), "view"), "shipLayers")[0];
			Func<Marine.Menu.Popup.DetailShipPopupView> shipDetail = () => UnityEngine.Object.FindObjectsOfType<Marine.Menu.Popup.DetailShipPopupView>()
				.FirstOrDefault(v => v.GetComponentInParent<PopupWindow>() != null && v.GetComponentInParent<DetailFriendPopupPresenter>() == null);
			Game.Press(ship.GetComponentInChildren<Button>(), () => shipDetail() != null, "the ship's detail");
			Assert.Equal(new[] { "110", "104", "21", "89", "41", "55", "49", "16", "32" }, Game.Get<Text[]>(shipDetail(), "status").Select(t => t.text));
			// its parameter popup: the ship's own values (as the server gave them) in its first row, the detail's (their
			// sum with the crew's and parts') in its last, closed back to the detail
			Game.Tap(shipDetail().ParamInfoButton);
			Func<Marine.Menu.Popup.DetailParamerterPopupView> param = () => Popup<Marine.Menu.Popup.DetailParamerterPopupView>();
			Game.RunUntil(() => param() != null, "the parameter popup");
			Func<int, IEnumerable<string>> row = i => Game.Get<Text[]>(Game.Get<BasicParametersView>(param().Parameters[i], "view"), "parameters").Select(t => t.text);
			Assert.Equal(new[] { "105", "95", "15", "85", "40", "50", "45", "15", "30" }, row(0));
			Assert.Equal(Game.Get<Text[]>(shipDetail(), "status").Select(t => t.text), row(3));
			Game.Tap(param().CloseButton);
			Game.RunUntil(() => param() == null, "the parameter popup to close");
			Assert.True(shipDetail().GraphManager.gameObject.activeInHierarchy);
			// its skills by name (the flagship's, its own two, one empty, its crew's, its parts'), closed back to its detail
			Game.Tap(shipDetail().SkillDetailButton);
			Func<Marine.Menu.Popup.DetailShipSkillPopupView> skills = () => Popup<Marine.Menu.Popup.DetailShipSkillPopupView>();
			Game.RunUntil(() => skills() != null, "the ship's skills");
			Assert.Equal(new[] { "Skill 14", "Main Battery Barrage", "Common.SkillNone", "Navigation", "Skill 3041" },
				skills().GetComponentsInChildren<Marine.Menu.DetailSkillButtonView>().Select(v => Game.Get<Text>(v, "skillNameAndType").text.Split("</color> ")[1]));
			Game.Tap(skills().CloseButton);
			Game.RunUntil(() => skills() == null && shipDetail() != null, "the skills to close back to the ship's detail");
			Game.Tap(shipDetail().CloseButton);
			Game.RunUntil(() => shipDetail() == null, "the ship's detail to close");
			Assert.Single(Requests("friend_request", () =>
			{
				Game.Tap(Game.Get<DetailFriendPopupView>(Popup<DetailFriendPopupPresenter>(), "view").RequestButton);
				Game.RunUntil(() => Popup<Marine.Menu.Popup.SimpleYesNoPopupPresenter>() != null, "the request's question");
				Game.Tap(Game.Get<Marine.Menu.Popup.SimpleYesNoPopupView>(Popup<Marine.Menu.Popup.SimpleYesNoPopupPresenter>(), "view").YesButton);
				Game.RunUntil(() => Popup<SimplePopupPresenter>() != null, "the request's message");
			}));
			Game.Tap(Game.Get<SimplePopupView>(Popup<SimplePopupPresenter>(), "view").OkButton.Button());
			Until<Marine.Menu.Stage.Area.AreaManager>("the area after the battle", 30f);
		}

		[Fact]
		public void WithTooLittleFuelTheSortieButtonOffersFuelInsteadOfTheSortie()
		{
			var stages = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "quest_stage_list.json")));
			stages["player"]["stamina"][0]["current_value"] = 5; // the stages need 6 to 8
			Game.Setup();
			Game.Server.SetAnswer("quest_stage_list", stages.ToJsonString());
			try
			{
				var view = View(ToArea());
				Assert.False(view.OkButton.Enable);
				Assert.Equal("005/100", Game.Get<Text>(view.StaminaView, "fuelCount").text);
				Game.Tap(view.OkButton.Button());
				// the player holds story fuel tickets: the popup offers them
				Game.RunUntil(() => Popup<Marine.Menu.Popup.SelectStaminaTicketsPopupPresenter>() != null, "the fuel popup");
				Wait(60);
				Assert.IsType<Marine.Menu.Stage.Area.AreaManager>(Current());
				var popup = Popup<Marine.Menu.Popup.SelectStaminaTicketsPopupPresenter>();
				Game.Tap(Game.Get<Marine.Menu.Popup.SelectStaminaTicketsPopupView>(popup, "view").CloseButton);
				Game.RunUntil(() => Popup<Marine.Menu.Popup.SelectStaminaTicketsPopupPresenter>() == null, "the fuel popup to close");
			}
			finally
			{
				Game.Server.SetAnswer("quest_stage_list", null);
			}
		}

		[Fact]
		public void AConsecutiveSortieOfAClearedStageReportsEachBattlesRewards()
		{
			var area = ToArea();
			var view = View(area);
			var buttons = Game.Get<ScrollAssistant<Marine.Menu.Stage.Area.AreaStageButton>>(area, "scroll").Items;
			// the last stage is not cleared yet: no consecutive sortie
			Assert.False(view.ConsecutiveButton.Enable);
			Game.Tap(buttons[0].Button);
			Assert.True(view.ConsecutiveButton.Enable);

			// the popup offers as many sorties as the fuel allows, five at most (80 fuel, 6 a sortie)
			Wait(40);
			Game.Tap(view.ConsecutiveButton.Button());
			Game.RunUntil(() => Popup<Marine.Menu.Sally.Popup.ConsecutivePopupPresenter>() != null, "the consecutive sortie popup");
			var popup = Popup<Marine.Menu.Sally.Popup.ConsecutivePopupPresenter>();
			var popupView = Game.Get<Marine.Menu.Sally.Popup.ConsecutivePopupView>(popup, "view");
			Assert.Equal("30", Game.Get<Text>(popupView, "needStamina").text);
			Assert.Equal("80", Game.Get<Text>(popupView, "currentStamina").text);
			Wait(40);
			Marine.Menu.CommonReportPopup report = null;
			var plays = Requests("quest_continuous_play", () =>
			{
				Game.Tap(popupView.SallyButton.Button());
				Game.RunUntil(() => (report = Popup<Marine.Menu.CommonReportPopup>()) != null, "the sortie report");
			});
			Assert.Equal(Marine.Menu.Stage.World.WorldModel.Instance.DecisionSeaModel.SelectedDifficultyModel.SelectedAreaModel.QuestId, (int)plays.Single()["quest_id"]);
			Assert.Equal(1, (int)plays.Single()["stage_id"]);
			Assert.Equal(5, (int)plays.Single()["sally_count"]);

			// the report lists each battle of the server's answer; the fuel and sorties left are the answer's
			Assert.Equal(3, Game.Get<ScrollAssistant<Marine.Menu.CommonReportItemGroup>>(report, "scroll").Items.Count);
			Assert.Equal(62, GameModel.Instance.PlayerModel.GetStaminaModel(StaminaType.Story).CurrentValue);
			Assert.Equal(2, Marine.Menu.Sally.SallyModelManager.Instance.ConsecutiveCount);
			Wait(40);
			Game.Tap(Game.Get<Button>(report, "closeButton"));
			Game.RunUntil(() => Popup<Marine.Menu.CommonReportPopup>() == null, "the report to close");
		}

		[Fact]
		public void TheBattlePlaysTheServersBattleAndTheResultShowsRankShipsAndRewards()
		{
			var confirm = ToConfirm(View(ToArea()).OkButton);
			BattleResultManager result = null;
			var results = Requests("battle_quest_result", () => result = Battle(confirm));

			// the battle logic played the server's battle: the battle UI showed each ship's info and the result
			// went to the server as the logic decided it
			var logic = BattleModel.Instance.LogicProcessor;
			var sent = results.Single();
			Assert.Equal(logic.IsWon ? 1 : 0, (int)sent["is_win"]);
			Assert.Equal(logic.IsQuotaArray.Select(q => q ? 1 : 0).ToArray(), sent["is_quotas"].AsArray().Select(n => (int)n).ToArray());
			var ui = Game.Find<Marine.Battle.UI.BattleUIManager>();
			Assert.Equal(3, Game.Get<List<RectTransform>>(ui, "playersShipInfoTrList").Count);
			Assert.NotNull(Game.Find<BattleCutSceneManager>());

			// the rank: one of six, by the quotas met
			var achieved = logic.IsQuotaArray.Count(q => q);
			var rank = Game.Get<RectTransform>(result, "placeForRankTr");
			Assert.Equal("rank" + achieved + "(Clone)", rank.GetChild(0).name);

			// the ships: each fleet's HP as the battle left it
			Game.TapResultNext(result);
			Game.ResultTo(result, "ShipIconShown");
			var last = logic.ScriptBaseList.Last();
			var player = Game.Get<BattleResultFleetInfoController>(result, "playerFleetInfoController");
			Assert.Equal(last.PlayerBattleShipList.Sum(s => s.Hp) + "/" + last.PlayerBattleShipList.Sum(s => s.MaxHp), Game.Get<Text>(player, "hpText").text);

			// the rewards of the result call: the area reward (steel) and the rank reward (money), and the items
			// the call updated
			Game.TapResultNext(result);
			Game.ResultTo(result, "RewardsShown");
			Wait(60);
			var area = Game.Get<RectTransform>(result, "rewardItemHolder1Tr");
			var rankRewards = Game.Get<RectTransform>(result, "rewardItemHolder2Tr");
			Assert.Equal(1, area.childCount);
			Assert.Equal("×100", Game.Get<Text>(area.GetChild(0).GetComponent<BattleRewardItemController>(), "itemCountText").text);
			Assert.Equal(1, rankRewards.childCount);
			Assert.Equal("×500", Game.Get<Text>(rankRewards.GetChild(0).GetComponent<BattleRewardItemController>(), "itemCountText").text);
			Assert.Equal(5100, ItemManager.Instance.GetItemModel(7, 1).Quantity);

			// next: back to the stage list
			Game.TapResultNext(result);
			Until<Marine.Menu.Stage.Area.AreaManager>("the area after the battle", 30f);
		}

		[Fact]
		public void AnAircraftModelThatFailsToLoadShowsTheLoadErrorWhoseCloseLoadsItAgain()
		{
			var confirm = ToConfirm(View(ToArea()).OkButton);
			// the first ship a carrier of country 1: its aircraft are models 13 and 3, not there yet
			var play = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "battle_quest_play.json")));
			play["player"]["is_skip"] = true;
			play["player"]["ship_list"][0]["category"] = 2;
			play["player"]["ship_list"][0]["base_airplane_quantity"] = 10;
			var airplanes = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "Airplanes");
			var models = new[] { "13", "03" }.SelectMany(n => new[] { "High/gaoff_", "Low/gaoff_", "High/gaon_", "Low/gaon_" }.Select(q => System.IO.Path.Combine(airplanes, q + n))).ToArray();
			Game.Setup();
			Game.Server.SetAnswer("battle_quest_play", play.ToJsonString());
			try
			{
				Game.Tap(Game.Get<Marine.Menu.Sally.Confirm.SallyConfirmView>(confirm, "view").SallyButton.Button());
				Game.RunUntil(() => Popup<SimplePopupPresenter>() != null, "the asset load error", 30f);
				var popup = Game.Get<SimplePopupView>(Popup<SimplePopupPresenter>(), "view");
				Assert.Equal("Error.AssetLoadErrorNull", popup.MainLabel.text);
				Assert.Null(Game.Find<Marine.Battle.UI.BattleUIManager>());

				// once the models can be had, the popup's close loads them and the battle starts
				foreach (var model in models)
				{
					System.IO.Directory.CreateDirectory(model);
					System.IO.File.Copy(System.IO.Path.Combine(airplanes, "High", "gaoff_11", "AssetInfo.json"), System.IO.Path.Combine(model, "AssetInfo.json"));
				}
				Game.Tap(popup.OkButton.Button());
				Game.RunUntil(() => Game.Find<Marine.Battle.UI.BattleUIManager>() != null, "the battle", 30f);
			}
			finally
			{
				Game.Server.SetAnswer("battle_quest_play", null);
				foreach (var model in models.Where(System.IO.Directory.Exists)) System.IO.Directory.Delete(model, true);
			}
			Wait(60);
			Game.Tap(Game.Get<Button>(Game.Find<Marine.Battle.UI.BattleUIManager>(), "skipButton"));
			Game.RunUntil(() => Game.Find<BattleResultManager>() != null, "the skipped battle's result", 30f);
			var result = Game.Find<BattleResultManager>();
			Game.ResultTo(result, "RankShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "ShipIconShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "RewardsShown");
			Game.TapResultNext(result);
			Until<Marine.Menu.Stage.Area.AreaManager>("the area after the battle", 30f);
		}

		[Fact]
		public void AfterASortieOfAnEarlierStageTheStageListComesBackOnThatStage()
		{
			var area = ToArea();
			var a = Marine.Menu.Stage.World.WorldModel.Instance.DecisionSeaModel.SelectedDifficultyModel.SelectedAreaModel.AreaId;
			// the area opens on its last stage; the player picks the first and sorties
			Game.Tap(Game.Get<ScrollAssistant<Marine.Menu.Stage.Area.AreaStageButton>>(area, "scroll").Items[0].Button);
			BattleResultManager result;
			var sent = SkipToResult(ToConfirm(View(area).OkButton), "battle_quest_play", out result);
			Assert.Equal(1, (int)sent["stage_id"]);
			Game.TapResultNext(result);
			Game.ResultTo(result, "ShipIconShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "RewardsShown");
			Game.TapResultNext(result);

			// back on the stage list, the stage of that sortie is the one shown
			area = Game.Get<Marine.Menu.Stage.Area.AreaPresenter>(Until<Marine.Menu.Stage.Area.AreaManager>("the area after the battle", 30f), "areaPresenter");
			Assert.Equal(a + "-1 Coastal Patrol", Game.Get<Text>(View(area).SallyRight, "title").text);
		}

		[Fact]
		public void TheTreesNodeListsItsStagesAndItsBattleReturnsToThem()
		{
			Game.Tap(ToSallyTop().ToTreeButton);
			var tree = Until<Marine.Menu.Tree.TreeManager>("the tree");
			// the node of the server's tree that is open (cleared, its story read) leads to its stages
			var node = Marine.Menu.Tree.TreeModel.Instance.SelectedCountryModel.SelectedPartsModel;
			Assert.Equal(Marine.Menu.Tree.TreeState.Cleared, node.State);
			Game.Tap(Game.Get<Marine.Menu.Tree.TreeFooterView>(Game.Get<object>(tree, "footerPresenter"), "view").NextButton.Button());
			var stages = Game.Get<object>(Until<Marine.Menu.Tree.TreeStageManager>("the tree's stages"), "presenter");
			Assert.Equal(3, Game.Get<ScrollAssistant<Marine.Menu.Tree.TreeStageButton>>(stages, "scroll").Items.Count);
			var view = Game.Get<Marine.Menu.Tree.TreeStageView>(stages, "view");

			// the battle of the node's stage, its result sent for the node
			BattleResultManager result = null;
			JsonNode sent = null;
			var confirm = ToConfirm(view.OkButton);
			var results = Requests("battle_tree_result", () => sent = SkipToResult(confirm, "battle_tree_play", out result));
			Assert.Equal(node.Id, (int)sent["tree_id"]);
			Assert.Equal(node.Id, (int)results.Single()["tree_id"]);
			Game.TapResultNext(result);
			Game.ResultTo(result, "ShipIconShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "RewardsShown");
			Game.TapResultNext(result);
			Until<Marine.Menu.Tree.TreeStageManager>("the tree's stages after the battle", 30f);
		}

		[Fact]
		public void AnErrorOfLevelOthersOnTheStagesAfterATreeBattleIsShownAndTheTreeIsLoadedWhenClosed()
		{
			Game.Tap(ToSallyTop().ToTreeButton);
			var tree = Until<Marine.Menu.Tree.TreeManager>("the tree");
			Game.Tap(Game.Get<Marine.Menu.Tree.TreeFooterView>(Game.Get<object>(tree, "footerPresenter"), "view").NextButton.Button());
			var stages = Game.Get<object>(Until<Marine.Menu.Tree.TreeStageManager>("the tree's stages"), "presenter");
			BattleResultManager result;
			SkipToResult(ToConfirm(Game.Get<Marine.Menu.Tree.TreeStageView>(stages, "view").OkButton), "battle_tree_play", out result);
			Game.TapResultNext(result);
			Game.ResultTo(result, "ShipIconShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "RewardsShown");

			// the stage list after the battle is refused (level Others): shown, and not asked again while the popup is open
			var calls = 0;
			using (StartRuleTests.Answering(300001, "stages shut", () => calls++))
			{
				Game.TapResultNext(result);
				Game.RunUntil(() => Game.OpenPopup<Marine.SimplePopupPresenter>() != null, "the error popup");
				Wait(30);
				Assert.Equal(1, calls);
			}
			// closed, the tree is loaded again and shown
			var view = Game.Get<Marine.SimplePopupView>(Game.OpenPopup<Marine.SimplePopupPresenter>(), "view");
			Assert.Equal("stages shut", view.MainLabel.text);
			Game.Tap(view.OkButton.Button());
			Until<Marine.Menu.Tree.TreeManager>("the tree after the error", 30f);
			Assert.Equal(1, calls);
		}

		[Fact]
		public void TheDailyEventListsItsStagesAndItsBattleReturnsToThem()
		{
			Game.Tap(ToSallyTop().ToEventButton);
			Until<Marine.Menu.Sally.EventSelectManager>("the events");
			var events = UnityEngine.Object.FindObjectsOfType<Marine.Menu.Sally.EventSelectButton>();
			Assert.Single(events); // the server's one event, a daily one
			// the event in the middle shows in full
			Assert.Equal(1f, Game.Get<CanvasGroup>(events[0].View, "panelCanvasGroup").alpha);
			Assert.Equal(1f, Game.Get<CanvasGroup>(events[0].View, "optionCanvasGroup").alpha);
			Game.Tap(events[0].Button);
			var daily = Game.Get<object>(Until<Marine.Menu.Daily.DailyStageSelectManager>("the daily stages"), "stageSelectPresenter");
			var buttons = Game.Get<ScrollAssistant<Marine.Menu.Daily.DailyStageButton>>(daily, "scroll").Items;
			Assert.Equal(new[] { true, false, false }, buttons.Select(b => Game.Get<Image>(b, "clearImage").enabled).ToArray());
			var view = Game.Get<Marine.Menu.Daily.DailyStageSelectView>(daily, "view");

			BattleResultManager result;
			var sent = SkipToResult(ToConfirm(view.OkButton), "battle_daily_play", out result);
			Assert.Equal(Marine.Menu.Daily.DailyModelManager.Instance.DailyId, (int)sent["daily_id"]);
			Game.TapResultNext(result);
			Game.ResultTo(result, "ShipIconShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "RewardsShown");
			Game.TapResultNext(result);
			Until<Marine.Menu.Daily.DailyStageSelectManager>("the daily stages after the battle", 30f);
		}

		[Fact]
		public void TheCompetitionsBattleShowsTheContributionItEarned()
		{
			var events = JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "event.json")));
			events["event_list"][0]["type"] = 2; // a competition
			Game.Setup();
			Game.Server.SetAnswer("event", events.ToJsonString());
			try
			{
				Game.Tap(ToSallyTop().ToEventButton);
				Until<Marine.Menu.Sally.EventSelectManager>("the events");
				Game.Tap(UnityEngine.Object.FindObjectsOfType<Marine.Menu.Sally.EventSelectButton>()[0].Button);
			}
			finally
			{
				Game.Server.SetAnswer("event", null);
			}
			// the top: the enemy's health left (3,200,000 of 5,000,000) and the contribution so far
			var top = Game.Get<object>(Until<Marine.Menu.Competition.CompetitionTopManager>("the competition"), "topPresenter");
			Assert.Equal(12000, Marine.Menu.Competition.CompetitionModelManager.Instance.Competition.ContributionPoint);
			Game.Tap(Game.Get<Marine.Menu.Competition.CompetitionTopView>(top, "view").OkButton.Button());
			var stages = Game.Get<object>(Until<Marine.Menu.Competition.CompetitionStageSelectManager>("the competition's stages"), "stageSelectPresenter");
			var view = Game.Get<Marine.Menu.Competition.CompetitionStageSelectView>(stages, "view");

			BattleResultManager result;
			SkipToResult(ToConfirm(view.OkButton), "battle_competition_play", out result);
			Game.TapResultNext(result);
			Game.ResultTo(result, "ShipIconShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "OriginalResultShown");
			// the competition's own result counts up to the points of the result call
			Wait(150);
			var detail = Game.Get<BattleCompetitionResultController>(result, "competitionResultController");
			Assert.Equal("1200", Game.Get<Text>(detail, "battleEvaluationText").text);
			Assert.Equal("600", Game.Get<Text>(detail, "specialBonusPointText").text);
			Assert.Equal(1800, BattleModel.Instance.BattleResult.CompetitionGetContributionPoint);
			Game.LeaveResult(result);
			Until<Marine.Menu.Competition.CompetitionTopManager>("the competition after the battle", 30f);
		}
	}
}
