/*
 * Fills a row of HighLowNumber widgets with a ship's basic stats, either one value per stat or a
 * before and after pair. Each stat has a fixed slot in the view's array (0 HP, 1 FirePower, 2
 * Torpedo, 3 Armor, 4 Speed, 5 Accuracy, 6 Total). Every setter makes the same three calls on its
 * slot in order: retro mode, InitNumber with the starting value, then SetNumber with the final
 * value and the Paper base type. The public SetData overloads walk the six stats from a
 * StatusModel, while the total is set only through SetTotal.
 */
using UnityEngine;

namespace Marine.Menu.Fleet
{
    /// <summary>
    /// 能力表示 上がったや下がったの可能性があるもの
    /// </summary>
    public class BasicHighLowParametersPresenter : MonoBehaviour 
    {
        /// <summary> View </summary>
        [SerializeField]
        protected BasicHighLowParametersView view;

        /// <summary>
        /// InitNumber is given the old value before SetNumber is given the new one; for example,
        /// before 120 and after 135 sends 120 and then 135 to slot 0.
        /// </summary>
        void SetHP(int before, int after, bool retroMode = false)
        {
            this.view.Parameters[0].SetRetroMode(retroMode);
            this.view.Parameters[0].InitNumber(before);
            this.view.Parameters[0].SetNumber(after, HighLowNumber.BaseType.Paper);
        }

        /// <summary>
        /// The single-value form passes the same number to InitNumber and SetNumber, so the widget
        /// starts and ends on one value, for example 120 and 120.
        /// </summary>
        void SetHP(int no, bool retroMode = false)
        {
            this.view.Parameters[0].SetRetroMode(retroMode);
            this.view.Parameters[0].InitNumber(no);
            this.view.Parameters[0].SetNumber(no, HighLowNumber.BaseType.Paper);
        }


        void SetFirePower(int before, int after, bool retroMode = false)
        {
            this.view.Parameters[1].SetRetroMode(retroMode);
            this.view.Parameters[1].InitNumber(before);
            this.view.Parameters[1].SetNumber(after, HighLowNumber.BaseType.Paper);
        }


        void SetFirePower(int no, bool retroMode = false)
        {
            this.view.Parameters[1].SetRetroMode(retroMode);
            this.view.Parameters[1].InitNumber(no);
            this.view.Parameters[1].SetNumber(no, HighLowNumber.BaseType.Paper);
        }


        void SetTorpedo(int before, int after, bool retroMode = false)
        {
            this.view.Parameters[2].SetRetroMode(retroMode);
            this.view.Parameters[2].InitNumber(before);
            this.view.Parameters[2].SetNumber(after, HighLowNumber.BaseType.Paper);
        }


        void SetTorpedo(int no, bool retroMode = false)
        {
            this.view.Parameters[2].SetRetroMode(retroMode);
            this.view.Parameters[2].InitNumber(no);
            this.view.Parameters[2].SetNumber(no, HighLowNumber.BaseType.Paper);
        }


        void SetArmor(int before, int after, bool retroMode = false)
        {
            this.view.Parameters[3].SetRetroMode(retroMode);
            this.view.Parameters[3].InitNumber(before);
            this.view.Parameters[3].SetNumber(after, HighLowNumber.BaseType.Paper);
        }


        void SetArmor(int no, bool retroMode = false)
        {
            this.view.Parameters[3].SetRetroMode(retroMode);
            this.view.Parameters[3].InitNumber(no);
            this.view.Parameters[3].SetNumber(no, HighLowNumber.BaseType.Paper);
        }



        void SetSpeed(int before, int after, bool retroMode = false)
        {
            this.view.Parameters[4].SetRetroMode(retroMode);
            this.view.Parameters[4].InitNumber(before);
            this.view.Parameters[4].SetNumber(after, HighLowNumber.BaseType.Paper);
        }


        void SetSpeed(int no, bool retroMode = false)
        {
            this.view.Parameters[4].SetRetroMode(retroMode);
            this.view.Parameters[4].InitNumber(no);
            this.view.Parameters[4].SetNumber(no, HighLowNumber.BaseType.Paper);
        }


        void SetAccuracy(int before, int after, bool retroMode = false)
        {
            this.view.Parameters[5].SetRetroMode(retroMode);
            this.view.Parameters[5].InitNumber(before);
            this.view.Parameters[5].SetNumber(after, HighLowNumber.BaseType.Paper);
        }


        void SetAccuracy(int no, bool retroMode = false)
        {
            this.view.Parameters[5].SetRetroMode(retroMode);
            this.view.Parameters[5].InitNumber(no);
            this.view.Parameters[5].SetNumber(no, HighLowNumber.BaseType.Paper);
        }

        /// <summary>
        /// トータルを表示設定
        /// </summary>
        public void SetTotal(int before, int after, bool retroMode = false)
        {
            // Slot 6 is marked optional in the view, so this needs a parameters array of at least
            // seven elements; with only six, this indexing throws.
            this.view.Parameters[6].SetRetroMode(retroMode);
            this.view.Parameters[6].InitNumber(before);
            this.view.Parameters[6].SetNumber(after, HighLowNumber.BaseType.Paper);
        }

        /// <summary>
        /// トータルを表示設定
        /// </summary>
        public void SetTotal(int no, bool retroMode = false)
        {
            this.view.Parameters[6].SetRetroMode(retroMode);
            this.view.Parameters[6].InitNumber(no);
            this.view.Parameters[6].SetNumber(no, HighLowNumber.BaseType.Paper);
        }


        /// <summary>
        /// Only slots 0 to 5 are set from the one model; slot 6, the total, keeps whatever it last
        /// showed.
        /// </summary>
        public void SetData(StatusModel model, bool retroMode = false)
        {
            this.SetHP(model.Hp, retroMode);
            this.SetFirePower(model.FirePower, retroMode);
            this.SetTorpedo(model.Torpedo, retroMode);
            this.SetArmor(model.Armor, retroMode);
            this.SetSpeed(model.Speed, retroMode);
            this.SetAccuracy(model.Accuracy, retroMode);
        }

        /// <summary>
        /// Each setter writes its own slot, so the call order here (armor before torpedo) does not
        /// change which slot gets which pair of values.
        /// </summary>
        public void SetData(StatusModel before, StatusModel after, bool retroMode = false)
        {

            this.SetHP(before.Hp, after.Hp, retroMode);
            this.SetFirePower(before.FirePower, after.FirePower, retroMode);
            this.SetArmor(before.Armor, after.Armor, retroMode);
            this.SetTorpedo(before.Torpedo, after.Torpedo, retroMode);
            this.SetSpeed(before.Speed, after.Speed, retroMode);
            this.SetAccuracy(before.Accuracy, after.Accuracy, retroMode);
        }
    }

}
