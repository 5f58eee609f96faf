/*
 * Builds a debug panel for setting up a battle: buttons pick time of day, weather, field type,
 * approach type and player and enemy formations, and a start button launches the battle.
 * Environment buttons store their choice in one of three fields and then push all three to the
 * environment manager at once, so changing one setting keeps the other two earlier choices. The
 * other buttons only invoke public delegates, which outside code must assign before those buttons
 * are clicked. Every button is throttled, so after a click gets through, further clicks on that
 * button are ignored for 60 frames.
 */
using VELBEVEX;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Battle
{
    /// <summary>
    /// Singleton component whose serialized buttons are wired in the inspector and subscribed once
    /// in Start.
    /// </summary>
    public class BattleDebugManager : SingletonMonoBehaviour<BattleDebugManager>
    {
        /// <summary>
        /// Weather buttons; each stores its kind in weatherKind through RegisterWeatherButton.
        /// </summary>
        [SerializeField] private Button sunnyButton;
        [SerializeField] private Button rainyButton;
        [SerializeField] private Button snowButton;
        [SerializeField] private Button cloudButton;

        /// <summary>
        /// Time-of-day buttons; each stores its time in skyboxTime through RegisterTimeOfDayButton.
        /// </summary>
        [SerializeField] private Button morningButton;
        [SerializeField] private Button daytimeButton;
        [SerializeField] private Button eveningButton;
        [SerializeField] private Button nightButton;

        /// <summary>
        /// Approach buttons, each passing a fixed code to changeApproachType: this one 2, reverse
        /// 3, advantage 1, disadvantage 4.
        /// </summary>
        [SerializeField] private Button pararellButton;
        [SerializeField] private Button reverseButton;
        [SerializeField] private Button tAdvantageButton;
        [SerializeField] private Button tDisadvantageButton;

        /// <summary>
        /// Player formation buttons; pfN passes N to changePlayerFormationId, so the ids run from 1
        /// to 5.
        /// </summary>
        [SerializeField] private Button pf1Button;
        [SerializeField] private Button pf2Button;
        [SerializeField] private Button pf3Button;
        [SerializeField] private Button pf4Button;
        [SerializeField] private Button pf5Button;

        /// <summary>
        /// Enemy formation buttons; efN passes N to changeEnemyFormationId.
        /// </summary>
        [SerializeField] private Button ef1Button;
        [SerializeField] private Button ef2Button;
        [SerializeField] private Button ef3Button;
        [SerializeField] private Button ef4Button;
        [SerializeField] private Button ef5Button;

        /// <summary>
        /// Field buttons: no islands selects Ocean, islands selects Strait, cliff selects Cliff.
        /// </summary>
        [SerializeField] private Button noIslandsButton;
        [SerializeField] private Button islandsButton;
        [SerializeField] private Button cliffButton;

        /// <summary>
        /// Invokes startBattle and then deactivates this panel.
        /// </summary>
        [SerializeField] private Button startButton;

        /// <summary>
        /// Invoked by the start button, so it must be assigned before that button is clicked.
        /// </summary>
        public System.Action startBattle;

        /// <summary>
        /// Receive formation ids 1 to 5 from the pf and ef buttons and must be assigned before
        /// those buttons are clicked.
        /// </summary>
        public System.Action<int> changePlayerFormationId;
        public System.Action<int> changeEnemyFormationId;

        /// <summary>
        /// Receives approach codes 1 to 4 from the four approach buttons.
        /// </summary>
        public System.Action<int> changeApproachType;

        /// <summary>
        /// Current environment choices, starting at Daytime, Sunny and Strait; they reach the
        /// environment manager only when an environment button is clicked, since Start does not
        /// call Setup.
        /// </summary>
        private Marine.Skybox.SkyboxTime skyboxTime = Marine.Skybox.SkyboxTime.Daytime;
        private Marine.Weather.WeatherKind weatherKind = Marine.Weather.WeatherKind.Sunny;
        private Marine.Environment.Field.FieldType fieldType = Marine.Environment.Field.FieldType.Strait;

        /// <summary>
        /// ThrottleFirstFrame(60) on each button lets one click through and drops that button's
        /// clicks for the next 60 frames, so a double click at 60 fps within a second fires only
        /// once.
        /// </summary>
        private void Start()
        {
            RegisterTimeOfDayButton(morningButton, Marine.Skybox.SkyboxTime.Morning);
            RegisterTimeOfDayButton(daytimeButton, Marine.Skybox.SkyboxTime.Daytime);
            RegisterTimeOfDayButton(eveningButton, Marine.Skybox.SkyboxTime.Evening);
            RegisterTimeOfDayButton(nightButton, Marine.Skybox.SkyboxTime.Night);

            RegisterWeatherButton(cloudButton, Marine.Weather.WeatherKind.Cloudy);
            RegisterWeatherButton(rainyButton, Marine.Weather.WeatherKind.Rain);
            RegisterWeatherButton(snowButton, Marine.Weather.WeatherKind.Snow);
            RegisterWeatherButton(sunnyButton, Marine.Weather.WeatherKind.Sunny);

            RegisterFieldButton(noIslandsButton, Marine.Environment.Field.FieldType.Ocean);
            RegisterFieldButton(islandsButton, Marine.Environment.Field.FieldType.Strait);
            RegisterFieldButton(cliffButton, Marine.Environment.Field.FieldType.Cliff);

            pararellButton
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changeApproachType(2);
                });

            reverseButton
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changeApproachType(3);
                });

            tAdvantageButton
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changeApproachType(1);
                });

            tDisadvantageButton
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changeApproachType(4);
                });

            pf1Button
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changePlayerFormationId(1);
                });

            pf2Button
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changePlayerFormationId(2);
                });

            pf3Button
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changePlayerFormationId(3);
                });

            pf4Button
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changePlayerFormationId(4);
                });

            pf5Button
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changePlayerFormationId(5);
                });

            ef1Button
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changeEnemyFormationId(1);
                });

            ef2Button
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changeEnemyFormationId(2);
                });

            ef3Button
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changeEnemyFormationId(3);
                });

            ef4Button
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changeEnemyFormationId(4);
                });

            ef5Button
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.changeEnemyFormationId(5);
                });

            startButton
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    // The battle starts before the panel is deactivated, so startBattle runs while
                    // this object is still active.
                    this.startBattle();
                    gameObject.SetActive(false);
                });
        }

        /// <summary>
        /// Sends all three stored choices together, so clicking Night and then Rain calls
        /// Setup(Night, Rain, Strait).
        /// </summary>
        private void UpdateEnvironment()
        {
            Marine.Environment.EnvironmentManager.Instance.Setup(skyboxTime, weatherKind, fieldType);
        }

        /// <summary>
        /// Each call captures its own time value, so every button stores its own setting before the
        /// environment is refreshed.
        /// </summary>
        private void RegisterTimeOfDayButton(Button b, Marine.Skybox.SkyboxTime time)
        {
            b
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    skyboxTime = time;
                    UpdateEnvironment();
                });
        }

        private void RegisterWeatherButton(Button b, Marine.Weather.WeatherKind weather)
        {
            b
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    weatherKind = weather;
                    UpdateEnvironment();
                });
        }

        /// <summary>
        /// The parameter hides the field of the same name, so the assignment needs this. to reach
        /// the field; without it the field would stay Strait.
        /// </summary>
        private void RegisterFieldButton(Button b, Marine.Environment.Field.FieldType fieldType)
        {
            b
                .OnClickAsObservable()
                .ThrottleFirstFrame(60)
                .Subscribe(x =>
                {
                    this.fieldType = fieldType;
                    UpdateEnvironment();
                });
        }
    }
}
