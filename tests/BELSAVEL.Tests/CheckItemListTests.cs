using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BELSAVEL.CheckItems;
using Xunit;

namespace BELSAVEL.Tests
{
    /// <summary>Best commission of pasted links, through the window's own buttons.</summary>
    public class CheckItemListTests
    {
        [Fact]
        public void ChecksEachPastedLink()
        {
            Platform.SignedInHost();
            Image ok = new Bitmap(4, 4), error = new Bitmap(4, 4), normal = new Bitmap(4, 4);
            using (var form = new CheckItemList(ok, error, normal))
            {
                form.Show();
                Assert.True(Global.CheckItemListIsOpen);
                var import = Platform.Field<Button>(form, "button3");
                Assert.True(Platform.WaitFor(() => import.Enabled, 60), "campaign maps were not built");
                // 9004 has no items: its paginator reports 0 pages
                Assert.Equal(new ulong[] { 9001, 9002, 9004 }, new List<ulong>(Global.PlanAndItemD.Keys).ToArray());

                var text = Platform.Field<TextBox>(form, "textBox1");
                text.Text = "https://item.taobao.com/item.htm?id=560000000001\r\nhttps://item.taobao.com/item.htm?id=560000000002\r\n"
                    + "https://detail.tmall.com/item.htm?spm=a1&id=560000000004\r\nhttps://item.taobao.com/item.htm?id=569999999999\r\n"
                    + "https://item.taobao.com/item.htm?id=560000000005\r\nhttps://item.taobao.com/item.htm?id=560000000006\r\n";
                import.PerformClick();
                Platform.Field<Button>(form, "button4").PerformClick();
                Assert.True(Platform.WaitFor(() => text.Enabled, 60), "the check did not finish");

                var rows = Platform.Field<List<CheckItemListHelper>>(form, "lc");
                Assert.Equal(6, rows.Count);
                // a plan (35.50) beats the standard rate and the passed campaign (25.5), which is the current rate
                Assert.Equal(new[] { "春季新款连衣裙", "199.0", "25.5%", "35.50%", "1200", "正常" },
                    new[] { rows[0].Title, rows[0].Price, rows[0].CurProportion, rows[0].MaxProportion, rows[0].SellableQuantity, rows[0].CheckState });
                Assert.Same(error, rows[0].PicTitle);
                // a campaign still under review raises the highest rate only; stock below 200
                Assert.Equal(new[] { "10.0%", "30%", "150" }, new[] { rows[1].CurProportion, rows[1].MaxProportion, rows[1].SellableQuantity });
                Assert.Same(error, rows[1].PicTitle);
                // a lower plan and an ended campaign leave the standard rate
                Assert.Equal(new[] { "保温杯", "20.0%", "20.0%", "5000" }, new[] { rows[2].Title, rows[2].CurProportion, rows[2].MaxProportion, rows[2].SellableQuantity });
                Assert.Same(ok, rows[2].PicTitle);
                Assert.NotSame(normal, rows[2].Pic);
                Assert.Equal("未发现商品", rows[3].CheckState);
                Assert.Null(rows[3].CurProportion);
                Assert.Same(error, rows[3].PicTitle);
                // the item lookup fails though the live platform knows the item
                Assert.Equal("未发现商品", rows[4].CheckState);
                // a stock page without sellableQuantity leaves the stock empty
                Assert.Equal(new[] { "定制刻字钢笔", "12.0%", null, "正常" }, new[] { rows[5].Title, rows[5].CurProportion, rows[5].SellableQuantity, rows[5].CheckState });
                form.Close();
            }
            Assert.False(Global.CheckItemListIsOpen);
        }
    }
}
