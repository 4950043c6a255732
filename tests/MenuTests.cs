/*
 * Checks that MenuClass.Add fills an empty drop-down button with seven stock entries, a separator
 * and the mapping entry, in that order. Text must match exactly, including a trailing space.
 */
using System.Linq;
using System.Windows.Forms;
using AldaZo.MyClass;
using Xunit;

namespace AldaZo.Tests
{
    public class MenuTests
    {
        [Fact]
        public void Add_puts_the_stock_entries_a_separator_and_the_mapping_entry_into_the_menu()
        {
            var button = new ToolStripDropDownButton();
            MenuClass.Add(button, new Form[0], null);
            Assert.Equal(new[] { "商品盘存", "商品库存", "商品采购", "商品采购退货", "商品企业信息 ", "商品领用信息", "商品销售", "", "医保收费项目对码" },
                button.DropDownItems.Cast<ToolStripItem>().Select(i => i is ToolStripSeparator ? "" : i.Text));
        }
    }
}
