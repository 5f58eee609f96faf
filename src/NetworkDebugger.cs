/*
 * Debug helper that clears a quest stage over the network a given number of times without playing
 * it. Each round requests the quest list and picks the last area of the last difficulty of the
 * last sea. It then fetches that quest's stage list, takes the last stage, and sends battle start
 * and battle result requests for that pair. Rounds run one after another, and a popup reports the
 * quest and stage ids when all are done.
 */
using VELBEVEX;
using VELBEVEX.Network;
using UniRx;
using UnityEngine;
using System;
using System.Linq;

namespace Marine
{
    public class NetworkDebugger
    {
        /// <summary>
        /// Static and overwritten each round, so the completion popup shows the ids from the last
        /// round.
        /// </summary>
        private static int QuestId;
        private static int StageId;

        public static void ContinuousQuestPlay(int count)
        {
            // Does nothing unless the player is logged in.
            if (SingletonClass<LoginManager>.Instance.IsLogin is false)
            {
                return;
            }
            QuestPlay(1, count, () =>
            {
                PopupWindowManager.Open("デバッグコマンド", string.Format("{0}-{1}を強制クリアしました。", QuestId, StageId), null, false);
            });
        }

        private static void QuestPlay(int currentCount, int continuousCount, Action completedEvent)
        {
            var command = new VELBEVEX.Network.Quest();
            command.OnRequestAsObservable()
                .SelectMany(c =>
                {
                    QuestId = c.ResponseData.World.SeaList.Last().DifficultyList.Last().AreaList.Last().QuestId;
                    var command2 = new VELBEVEX.Network.QuestStageList(QuestId);
                    return command2.OnRequestAsObservable();
                })
                .SelectMany(c =>
                {
                    StageId = c.ResponseData.StageList.Last().Id;
                    var command3 = new VELBEVEX.Network.BattleQuestPlay(QuestId, StageId, 1, 1, new int[0], "0", 0);
                    return command3.OnRequestAsObservable();
                })
                .SelectMany(c =>
                {
                    var command4 = new VELBEVEX.Network.BattleQuestResult(QuestId, StageId, 1, 1, new int[0], "0", 1, new int[5] {
                        1,
                        1,
                        1,
                        1,
                        1
                    }, new int[0]);
                    return command4.OnRequestAsObservable();
                })
                .Subscribe(_ =>
                {
                    // currentCount starts at 1, so a count of 3 runs three rounds and a count of 1
                    // or less runs exactly one. The next round begins only after the result
                    // request succeeds.
                    if (currentCount < continuousCount)
                    {
                        currentCount++;
                        QuestPlay(currentCount, continuousCount, completedEvent);
                    }
                    else
                    {
                        completedEvent();
                    }
                }, (ex) =>
                {
                    // An error in any request shows an error popup and stops the chain, so
                    // completedEvent is not called.
                    PopupWindowManager.Error(ex.Message, null);
                });
        }
    }
}
