namespace Marine
{
	/// <summary>
	/// Item type numbers taken as int by ItemModel(int type, ...).
	/// </summary>
	public static class ItemKind
	{
		/// <summary>強化素材</summary>
		public const int SecondaryMaterial = (int)ItemType.Enhance;
	}
}
