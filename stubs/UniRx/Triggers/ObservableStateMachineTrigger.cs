// Stand-in for UniRx's ObservableStateMachineTrigger: a state machine behaviour on an animator state
// whose OnStateEnter calls (from the Animator stand-in) come as a stream.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableStateMachineTrigger : StateMachineBehaviour
    {
        public class OnStateInfo
        {
            public AnimatorStateInfo StateInfo { get; private set; }

            public OnStateInfo(AnimatorStateInfo stateInfo)
            {
                StateInfo = stateInfo;
            }
        }

        Subject<OnStateInfo> onStateEnter;

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (onStateEnter != null) onStateEnter.OnNext(new OnStateInfo(stateInfo));
        }

        public IObservable<OnStateInfo> OnStateEnterAsObservable()
        {
            return onStateEnter ?? (onStateEnter = new Subject<OnStateInfo>());
        }
    }
}
