// The battle logic's rules: the game's own BattleModel plays the server's battle payload
// (stubs/GameServer/api/battle_quest_play.json, parsed by the play command as the answer is) in
// BattleLogicProcessor, with Random seeded; each test changes in the payload what one rule rests on
// and checks the script that the battle scene plays and the result that goes to the server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Marine.Battle;
using Marine.Battle.Logic;
using Marine.Battle.Script;
using VELBEVEX.Network;
using Xunit;

namespace Marine.Tests
{
	[Collection("EngineLoop")]
	public class BattleLogicTests
	{
		const int Rate = 100; // BattleDefine.BATTLE_DAMAGE_RATE: HP and damage are kept a hundredfold

		/// <summary>The server's battle_quest_play data, its ships without crews, parts and skills.</summary>
		static JsonNode Payload()
		{
			var payload = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "api", "battle_quest_play.json")));
			foreach (var ship in Ships(payload, "player").Concat(Ships(payload, "enemy")))
			{
				ship["crew_list"] = new JsonArray();
				ship["parts_ids"] = new JsonArray();
				ship["attack_skill_list"] = new JsonArray();
			}
			return payload;
		}

		static IEnumerable<JsonNode> Ships(JsonNode payload, string side) { return payload[side]["ship_list"].AsArray(); }

		static JsonNode Ship(JsonNode payload, string side, int index) { return Ships(payload, side).First(s => (int)s["index"] == index); }

		/// <summary>Every attack hits: the hit table gives 100% whatever the gap of hit and speed.</summary>
		static void AlwaysHit(JsonNode payload)
		{
			foreach (var band in payload["master"]["hit_rate"]["hit_rate_judge_list"].AsArray()) band["hit_rate"] = 1000;
		}

		/// <summary>A ship's chance to take a critical hit, in every damage state.</summary>
		static void ReceiveCritical(JsonNode payload, int rate)
		{
			foreach (var row in payload["master"]["attack_correction"]["damaged_correction_list"].AsArray()) row["receive_critical_rate"] = rate;
		}

		/// <summary>Parses the payload as the play command does and plays it through BattleModel.</summary>
		static BattleModel.ResultData Play(JsonNode payload, int seed = 7)
		{
			var command = new BattleQuestPlay();
			command.SetResponseBody("{\"timestamp\":0,\"message\":\"\",\"data\":" + payload.ToJsonString() + "}");
			var data = command.ResponseData;
			SingletonClass<BattleLogicMasterModel>.Instance.Clear(); // the masters of this payload, not of an earlier one
			UnityEngine.Random.InitState(seed);
			var play = typeof(BattleModel).GetMethod("PlayBattleLogic", BindingFlags.Instance | BindingFlags.NonPublic);
			return (BattleModel.ResultData)play.Invoke(SingletonClass<BattleModel>.Instance, new object[] { data.Player, data.Enemy, data.Field, data.Master, "", 0 });
		}

		static List<BattlePhaseScript> Script() { return SingletonClass<BattleModel>.Instance.LogicProcessor.ScriptBaseList; }

		static List<BattleLogicShipData> Fleet(BattlePhaseScript step, bool player) { return player ? step.PlayerBattleShipList : step.EnemyBattleShipList; }

		/// <summary>The power less half the defence, at least 1 (all rates at 1000).</summary>
		static int Base(JsonNode actor, JsonNode target)
		{
			var power = Math.Max((int)actor["total_firepower"], (int)actor["total_torpedo"]);
			return Math.Max(1, power - (int)target["total_defence"] / 2);
		}

		[Fact]
		public void AHitTakesThePowerLessHalfTheDefenceAndACriticalHalfAsMuchAgain()
		{
			foreach (var critical in new[] { false, true })
			{
				var payload = Payload();
				AlwaysHit(payload);
				ReceiveCritical(payload, critical ? 200000 : 0);
				Play(payload);
				var script = Script();
				// the first attack of the battle: the fastest ship, the player's destroyer, torpedoes (58 > 41)
				var first = script.First(s => s.SDActionType == BattleSDActionType.Attack);
				Assert.True(first.IsPlayerAction);
				Assert.Equal(1, first.ActorId);
				Assert.Equal(BattleSDAttackType.Torpedo, first.SDAttackType);
				Assert.False(first.IsMiss);
				Assert.Equal(critical, first.IsCritical);
				var expected = Base(Ship(payload, "player", 1), Ship(payload, "enemy", first.TargetId)) * (critical ? 1500 : 1000) / 1000 * Rate;
				Assert.InRange(first.Damage, expected - Rate / 2, expected + Rate / 2);
				Assert.Equal(critical ? BattleDamageNumberType.LargeDamage : BattleDamageNumberType.NormalDamage, first.DamageNumberType);
				// each attack takes its damage off the target's HP as the step before left it, down to 0
				for (var i = 1; i < script.Count; i++)
				{
					var step = script[i];
					if (step.SDActionType != BattleSDActionType.Attack) continue;
					var before = Fleet(script[i - 1], !step.IsPlayerAction).First(x => x.Index == step.TargetId).Hp;
					var after = Fleet(step, !step.IsPlayerAction).First(x => x.Index == step.TargetId).Hp;
					Assert.Equal(Math.Max(0, before - step.Damage), after);
				}
			}
		}

		[Fact]
		public void EachTurnSurfaceShipsActFastestFirstThePlayerFirstOnATieAndSubmarinesLast()
		{
			var payload = Payload();
			foreach (var ship in Ships(payload, "player").Concat(Ships(payload, "enemy"))) ship["total_hp"] = 100000; // nobody sinks
			Ship(payload, "enemy", 1)["total_speed"] = 53;   // as fast as the player's destroyer
			Ship(payload, "enemy", 2)["category"] = 6;       // a submarine, the fastest of all
			Ship(payload, "enemy", 2)["total_speed"] = 99;
			Play(payload);
			var expected = new[] { "P1", "E1", "P2", "E3", "P3", "E2" }; // speeds 53, 53, 46, 40, 38; the submarine last
			for (var turn = 1; turn <= 3; turn++)
			{
				var order = Script().Where(s => s.Turn == turn && s.SDActionType == BattleSDActionType.Attack)
					.Select(s => (s.IsPlayerAction ? "P" : "E") + s.ActorId).ToArray();
				Assert.Equal(expected, order);
			}
		}

		[Fact]
		public void AttacksFallOnLiveShipsByHateAndAShipWithoutHateIsLeftAlone()
		{
			var payload = Payload();
			AlwaysHit(payload);
			Ship(payload, "enemy", 1)["total_hate"] = 0;
			foreach (var seed in new[] { 1, 2, 3, 4, 5 })
			{
				Play(payload, seed);
				var script = Script();
				for (var i = 1; i < script.Count; i++)
				{
					var step = script[i];
					if (step.SDActionType != BattleSDActionType.Attack) continue;
					Assert.True(Fleet(script[i - 1], !step.IsPlayerAction).First(x => x.Index == step.TargetId).IsAlive());
					if (step.IsPlayerAction) Assert.NotEqual(1, step.TargetId);
				}
				// with the others sunk, nobody is left to aim at: the battle ends with the ship afloat
				Assert.True(Fleet(script.Last(), false).First(x => x.Index == 1).IsAlive());
			}
		}

		[Fact]
		public void AnAttackSkillStrikesItsTargetsWithItsPowerShowsACutInAndThenFiresLessOften()
		{
			var payload = Payload();
			AlwaysHit(payload);
			ReceiveCritical(payload, 0);
			var cruiser = Ship(payload, "player", 3);
			cruiser["total_speed"] = 99; // acts first, undamaged
			cruiser["attack_skill_list"] = JsonNode.Parse("[{\"master_id\": 1031, \"level\": 2}]");
			var broadside = payload["master"]["attack_skill_master_list"].AsArray().First(m => (int)m["master_id"] == 1031);
			broadside["min_trigger_rate"] = 1000; // fires at the first chance; cannon, the two ships of most hate, 120%
			Ship(payload, "enemy", 1)["total_hate"] = 100;
			Ship(payload, "enemy", 2)["total_hate"] = 300;
			Ship(payload, "enemy", 3)["total_hate"] = 200;
			foreach (var ship in Ships(payload, "enemy")) ship["total_hp"] = 1000; // no target sinks
			Play(payload);
			var script = Script();

			var strike = script.Where(s => s.Turn == 1 && s.SDActionType == BattleSDActionType.Attack).Take(2).ToArray();
			Assert.All(strike, s => Assert.Equal(3, s.ActorId));
			Assert.Equal(new[] { 2, 3 }, strike.Select(s => s.TargetId).ToArray());
			Assert.Equal(1031, strike[0].ShipSkillId); // the skill shows once, on the first cut
			Assert.Equal(0, strike[1].ShipSkillId);
			foreach (var s in strike)
			{
				Assert.Equal(BattleSDAttackType.Cannon, s.SDAttackType);
				var expected = Base(cruiser, Ship(payload, "enemy", s.TargetId)) * 1200 / 1000 * Rate;
				Assert.InRange(s.Damage, expected - Rate / 2, expected + Rate / 2);
			}
			Assert.Equal(BattleCutSceneType.CannonAttack, strike[0].BattleCutSceneType);

			// each time it fires, its chance falls to a fifth
			var fired = script.Count(s => s.IsPlayerAction && s.ActorId == 3 && s.ShipSkillId == 1031);
			var rate = 1000;
			for (var i = 0; i < fired; i++) rate = (int)(rate * 0.2f);
			Assert.Equal(rate, SingletonClass<BattleModel>.Instance.PlayerFixedShipDataList[2].ShipSkillList[0].FiringRate);
		}

		[Fact]
		public void TheSideThatKeepsMoreOfItsHealthWinsAndAWinReportsItsQuotasAndSunkenShips()
		{
			var payload = Payload();
			AlwaysHit(payload);
			foreach (var ship in Ships(payload, "player")) { ship["total_torpedo"] = 500; ship["total_firepower"] = 500; }
			var won = Play(payload);
			Assert.Equal(1, won.isWin);
			Assert.Equal(new[] { 1, 1, 1, 1, 1 }, won.isQuotas);
			Assert.Equal(new[] { 1, 2, 3 }, won.defeatEnemySlots);
			Assert.Equal(Ships(payload, "enemy").Sum(s => (int)s["total_hp"]) * Rate, won.totalDamageToEnemy);
			Assert.Equal(1, Script().Max(s => s.Turn)); // the battle stops once a fleet is gone
			Assert.True(SingletonClass<BattleModel>.Instance.LogicProcessor.IsMvpPlayer);

			payload = Payload();
			AlwaysHit(payload);
			foreach (var ship in Ships(payload, "enemy")) { ship["total_torpedo"] = 500; ship["total_firepower"] = 500; }
			var lost = Play(payload);
			Assert.Equal(0, lost.isWin);
			Assert.Equal(new[] { 0, 0, 0, 0, 0 }, lost.isQuotas);
			Assert.Empty(lost.defeatEnemySlots);
			Assert.False(SingletonClass<BattleModel>.Instance.LogicProcessor.IsMvpPlayer);
		}

		[Fact]
		public void ACounterAttackTakesTheEngagementRateOfTheCounteringSide()
		{
			var payload = Payload();
			AlwaysHit(payload);
			ReceiveCritical(payload, 0);
			payload["field"]["engage_type"]["attack_rate"] = 1200; // the player's side at 1200, so the enemy's at 800
			foreach (var ship in Ships(payload, "player").Concat(Ships(payload, "enemy"))) ship["total_hp"] = 100000; // nobody sinks or is damaged
			var skills = payload["master"]["attack_skill_master_list"].AsArray();
			var counter = JsonNode.Parse(skills.First(m => (int)m["master_id"] == 1011).ToJsonString());
			counter["master_id"] = 1051;
			counter["timing"] = 4;      // when attacked
			counter["target_type"] = 2; // the attacker
			counter["min_trigger_rate"] = 1000;
			counter["max_trigger_rate"] = 1000;
			skills.Add(counter);
			var enemy = Ship(payload, "enemy", 1);
			enemy["attack_skill_list"] = JsonNode.Parse("[{\"master_id\": 1051, \"level\": 1}]");
			Play(payload);

			var counters = Script().Where(s => s.SDActionType == BattleSDActionType.AttackCounter).ToArray();
			Assert.NotEmpty(counters);
			foreach (var s in counters)
			{
				Assert.False(s.IsPlayerAction);
				Assert.Equal(1, s.ActorId);
				var power = Math.Max((int)enemy["total_firepower"], (int)enemy["total_torpedo"]) * 800 / 1000;
				var expected = Math.Max(1, power - (int)Ship(payload, "player", s.TargetId)["total_defence"] / 2) * Rate;
				Assert.InRange(s.Damage, expected - Rate / 2, expected + Rate / 2);
			}
		}

		[Fact]
		public void ACarrierLosesJustThePlanesShotDownAlsoByAnAntiAirCounter()
		{
			var payload = Payload();
			AlwaysHit(payload);
			foreach (var ship in Ships(payload, "player").Concat(Ships(payload, "enemy"))) ship["total_hp"] = 100000; // nobody sinks
			var carrier = Ship(payload, "player", 3);
			carrier["category"] = 2;
			carrier["base_airplane_quantity"] = 20;
			var skills = payload["master"]["attack_skill_master_list"].AsArray();
			var counter = JsonNode.Parse(skills.First(m => (int)m["master_id"] == 1011).ToJsonString());
			counter["master_id"] = 1051;
			counter["timing"] = 4;       // when attacked
			counter["target_type"] = 10; // the attacker's planes
			counter["effect_value"] = 2; // two more shot down
			counter["min_trigger_rate"] = 1000;
			counter["max_trigger_rate"] = 1000;
			skills.Add(counter);
			foreach (var ship in Ships(payload, "enemy")) ship["attack_skill_list"] = JsonNode.Parse("[{\"master_id\": 1051, \"level\": 1}]");
			Play(payload);

			var strikes = Script().Where(s => s.SDActionType == BattleSDActionType.Attack && s.IsPlayerAction && s.ActorId == 3).ToArray();
			Assert.Contains(strikes, s => s.CounterShipSkillId == 1051);
			// each strike shows the planes its ship had less those shot down, and the next one starts from there
			var planes = 20;
			foreach (var s in strikes)
			{
				Assert.Equal(planes, s.ActorShip.AirplaneQuantity);
				planes = Math.Max(0, planes - s.AirplaneCrashCount);
			}
		}
	}
}
