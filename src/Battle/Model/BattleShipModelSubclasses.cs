/*
 * Six subclasses of BattleShipModel, one per ship-type name, each overriding Start only to call
 * base.Start(). At runtime they behave like the base class and differ only as distinct types.
 */
namespace Marine.Battle.Model
{
	public class BattleShipModelBB : BattleShipModel
	{
		/// <summary>
		/// Keep the base.Start() call. Dropping it would skip whatever the base Start does for this
		/// ship type.
		/// </summary>
		protected override void Start()
		{
			base.Start();
		}

	}

	public class BattleShipModelCA : BattleShipModel
	{
		protected override void Start()
		{
			base.Start();
		}

	}
	public class BattleShipModelCL : BattleShipModel
	{
		protected override void Start()
		{
			base.Start();
		}

	}
	public class BattleShipModelCV : BattleShipModel
	{
		protected override void Start()
		{
			base.Start();
		}

	}

	public class BattleShipModelDD : BattleShipModel
	{
		protected override void Start()
		{
			base.Start();
		}

	}

	public class BattleShipModelSS : BattleShipModel
	{
		protected override void Start()
		{
			base.Start();
		}

	}
}
