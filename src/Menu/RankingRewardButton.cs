/*
 * Builds one ranking-reward row. It highlights the row when the player's rank falls inside the
 * row's range, writes either a single-rank or a range label, and spawns one icon per reward item.
 */
namespace Marine.Menu
{
	using UnityEngine;
	using Marine.Menu.PvP;

	/// <summary>
	/// ランキングを参照するボタン
	/// </summary>
	public class RankingRewardButton : ScrollItemBase
	{
		[SerializeField]
		private RewardButtonView view = null;

		[SerializeField]
		private PresentIcon itemPrefab = null;

		/// <summary>
		/// ボタンの情報を設定する
		/// </summary>
		/// <param name="model">モデル.</param>
		/// <param name="yourRank">あなたのランク</param>
		/// <param name="isYourRankId">何ランクか?</param>
		public void SetData(PvPRankingRewardModel.RewardModel model, int yourRank, bool isYourRankId)
		{
			// Example: for a range of 11 to 20 and yourRank 15, the row is highlighted only if
			// isYourRankId is also true.
			var isOption = model.TopRanking <= yourRank && yourRank <= model.UnderRanking && isYourRankId;
			view.SetOptionImage(isOption);
			// Equal bounds mean a single place, which uses the single-rank text.
			if (model.TopRanking != model.UnderRanking) {
				view.Description.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.RankingBandWidth), model.TopRanking, model.UnderRanking);
			} else {
				view.Description.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.RankingIs), model.TopRanking);
			}
			Create(model.RewardList);
		}

		/// <summary>
		/// セットアイテム情報作成
		/// </summary>
		/// <param name="models">モデル</param>
		public void Create(ItemModel[] models)
		{
			for (var i = 0; i < models.Length; i++) {
				// Icons are added without clearing old ones, so calling SetData again on the same
				// button appends more icons.
				var item = Instantiate(itemPrefab, view.ItemBase, false);
				item.Init(models [i], true);
			}
		}

		private void OnDestroy()
		{
			// Destroys every child of the item base, including the icons spawned here.
			foreach (Transform child in view.ItemBase) {
				Destroy(child.gameObject);
			}
		}
	}
}
