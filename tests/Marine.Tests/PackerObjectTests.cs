// PackerObject<T>.Data: an object packed into MessagePack bytes (MsgPack's ObjectPacker) and unpacked back as T.
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Marine.Tests
{
    public class PackerObjectTests
    {
        public class Ship { public int id; public string name; }

        public class Fleet : PackerObject<Fleet>
        {
            public string name;
            public List<Ship> ships;
            public Fleet Received { get; private set; }
            /// <summary>
            /// The test reads Received after assigning Data, so it relies on the Data setter
            /// handing the unpacked Fleet to this override.
            /// </summary>
            public override void Update(Fleet data) { Received = data; }
        }

        [Fact]
        public void DataPacksAnObjectAndUnpacksItBack()
        {
            // Ship ids 7 and 300 span two MessagePack integer encodings: 7 fits a positive fixint
            // (0 to 127), while 300 needs a wider integer form.
            var fleet = new Fleet { name = "first", ships = new List<Ship> { new Ship { id = 7, name = "a" }, new Ship { id = 300, name = "b" } } };
            var copy = new Fleet();
            copy.Data = fleet.Data;
            Assert.Equal("first", copy.Received.name);
            // Joining id and name per ship checks both fields and the list order.
            Assert.Equal(new[] { "7 a", "300 b" }, copy.Received.ships.Select(s => s.id + " " + s.name));
        }
    }
}
