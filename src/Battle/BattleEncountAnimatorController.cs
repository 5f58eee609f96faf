/*
 * Relays a private ShowEncountUI call to the ShowEncountUIAction delegate, which must be assigned
 * beforehand or the invocation throws.
 */
using System;
using VELBEVEX.Sound;
using UnityEngine;

namespace Marine.Battle
{
    public class BattleEncountAnimatorController : MonoBehaviour
    {
        [SerializeField]
        private SoundData typeSound = null;

        public Action ShowEncountUIAction;

        private void ShowEncountUI()
        {
            ShowEncountUIAction();
        }
    }
}
