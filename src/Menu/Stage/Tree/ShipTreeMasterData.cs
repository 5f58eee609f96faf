/*
 * Holds ship tree rows as a ScriptableObject asset. Each serializable Param row has an index, a
 * rarity, string ids for the ship, country and ship type, integer x and y values, and three
 * connection indices. The rows are kept in order in the public param list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Marine.Menu.Stage.Tree
{
    /// <summary>
    /// No lookup by Index is shown here, so a row's Index value and its position in param can
    /// differ.
    /// </summary>
    public class ShipTreeMasterData : ScriptableObject
    {
        /// <summary>帳票</summary>
        [System.SerializableAttribute()]
        public class Param
        {
            /// <summary>
            /// Writing default(int) gives the same zero start as having no initializer, and
            /// default(string) gives null for the string fields below.
            /// </summary>
            [SerializeField] private int index = default(int);
            public int Index { get { return this.index; } set { this.index = value; } }

            [SerializeField] private int rarity = default(int);
            public int Rarity { get { return this.rarity; } set { this.rarity = value; } }

            /// <summary>
            /// The ship, country and type ids are strings, so callers compare them as text and not
            /// as numbers.
            /// </summary>
            [SerializeField] private string shipId = default(string);
            public string ShipId { get { return this.shipId; } set { this.shipId = value; } }

            [SerializeField] private string countryId = default(string);
            public string CountryId { get { return this.countryId; } set { this.countryId = value; } }

            [SerializeField] private string shipType = default(string);
            public string ShipType { get { return this.shipType; } set { this.shipType = value; } }

            /// <summary>
            /// x and y are whole numbers, so a position with a fraction can't be stored.
            /// </summary>
            [SerializeField] private int x = default(int);
            public int X { get { return this.x; } set { this.x = value; } }

            [SerializeField] private int y = default(int);
            public int Y { get { return this.y; } set { this.y = value; } }

            /// <summary>
            /// There are three fixed connection slots instead of a list, so a row can hold at most
            /// three connection values.
            /// </summary>
            [SerializeField] private int connectionIndex1 = default(int);
            public int ConnectionIndex1 { get { return this.connectionIndex1; } set { this.connectionIndex1 = value; } }

            [SerializeField] private int connectionIndex2 = default(int);
            public int ConnectionIndex2 { get { return this.connectionIndex2; } set { this.connectionIndex2 = value; } }

            [SerializeField] private int connectionIndex3 = default(int);
            public int ConnectionIndex3 { get { return this.connectionIndex3; } set { this.connectionIndex3 = value; } }

            /// <summary>
            /// Copies every field from another row. The string fields copy references, which is
            /// harmless because strings are immutable. A null param throws NullReferenceException.
            /// </summary>
            public virtual void SetData(ShipTreeMasterData.Param param)
            {
                this.Index = param.Index;
                this.Rarity = param.Rarity;
                this.ShipId = param.ShipId;
                this.CountryId = param.CountryId;
                this.ShipType = param.ShipType;
                this.X = param.X;
                this.Y = param.Y;
                this.ConnectionIndex1 = param.ConnectionIndex1;
                this.ConnectionIndex2 = param.ConnectionIndex2;
                this.ConnectionIndex3 = param.ConnectionIndex3;
            }
        }
        /// <summary>
        /// The initializer means a new asset starts with an empty list instead of null.
        /// </summary>
        public List<Param> param = new List<Param>();
    }
}
