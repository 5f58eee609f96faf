/*
 * Animates a material stock counting up: CollectMaterial sets a pending amount and starts
 * collecting, and every frame while collecting schedules AddPossession one second later, which
 * moves part of the pending amount into the stock until it is used up or the cap is reached.
 * Initialize must run first to set the cap and start that loop.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu {
	public class CollectionMaterial : MonoBehaviour {
		
		[SerializeField] private MaterialType type;

		[SerializeField] private Image icon;
		[SerializeField] private Text possessionText;
		[SerializeField] private Text plusText;

		private int maxPossession;

		private int possession;
		
		private int plus;
		
		[SerializeField] private bool isCollect;
		
		public MaterialType Type => type;

		public bool IsCollect
		{
			get { return isCollect; }
			set { isCollect = value; }
		}

		public int MaxProssession
		{
			get { return maxPossession; }
			set { maxPossession = value; }
		}
		
		public int Prossession
		{
			get { return possession; }
			set { possession = value; }
		}


		public void Initialize()
		{
			isCollect = false;

			maxPossession = 500;
			possession = 0;
			plus = 0;

			SetPossession(possession,plus);

			// Each qualifying frame queues its own delayed call, so transfers keep running at
			// frame rate, one second behind.
			this.UpdateAsObservable()
			.Where(_ => isCollect)
			.Delay(System.TimeSpan.FromSeconds(1))
			.Subscribe(_ => AddPossession());
		}
		private void AddPossession()
		{
			SetPossession(possession, plus);

			if(possession >= maxPossession) {
				possession = maxPossession;
				plus = 0;
				isCollect = false;
				return;
			}

			if(plus <= 0) {
				plus = 0;
				isCollect = false;
				return;
			}

			// Moves a 300th of the pending amount, at least 4: 3000 pending moves 10, 900 moves 4.
			int fee = plus / 300;
			if(fee < 4) {
				fee = 4;
			}

			plus -= fee;
			possession += fee;
		}

		public void CollectMaterial(int plusQantity)
		{
			plus = plusQantity;
			SetPossession(possession, plus);
			isCollect = true;
		}

		private void SetPossession(int possess, int plusQuantity)
		{
			if(possess >= maxPossession) {
				possessionText.color = Color.red;
			} else {
				possessionText.color = Color.white;
			}
			possessionText.text = string.Format("{0:D9}", possession);
			plusText.text = plus <= 0 ? string.Empty : string.Format("+{0:D8}", plus);
		}

		public Vector3 GetIconPos()
		{
			return icon.transform.position;
		}
	}
}
