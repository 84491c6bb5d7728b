using System.Data;
using MelvaLio.Commom;
using MelvaLio.Model;
using Xunit;

namespace Game.Tests
{
    public class DataTests
    {
        [Fact]
        public void ModelReadsItsRowAndLeavesBlankCellsUnset()
        {
            var table = new DataTable();
            foreach (var c in new[] { "level", "grade", "propKey", "propVal" }) table.Columns.Add(c);
            var model = new EmployeeLevelPropModel(table.Rows.Add("12", " B ", "atk", ""));
            Assert.Equal(12, model.Level);
            Assert.Equal("B", model.Grade);
            Assert.Equal("atk", model.PropKey);
            Assert.Equal(0d, model.PropVal);
        }

        [Fact]
        public void PlayerWeaponIdGivesBackItsOrderIndex()
        {
            long id = MaterialsIdConvertUtils.BuildNewPlayerWeaponId(1001, 7, 42);
            Assert.Equal(100100742L, id);
            Assert.Equal(42, MaterialsIdConvertUtils.GetPlayerWeaponIndexNum(id, 1001, 7));
            Assert.Equal(0L, MaterialsIdConvertUtils.BuildNewPlayerWeaponId(0, 7, 42));
        }
    }
}
