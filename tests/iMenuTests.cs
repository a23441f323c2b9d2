/*
 * Tests the iMenu through TestMenu, which calls the protected paint and mouse handlers directly,
 * as Windows Forms would, and reads pixels from an offscreen snapshot. Most tests start from
 * MenuOfThreePages, where each page has one item showing red normally and blue when pressed. The
 * tests check drawing, taps, swipes with wrap-around, page changes from code, repaint on change,
 * file images with colour key, the container's picture showing through, and the designer's
 * serialization of Dimension.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EvreRex.iMenu;
using EvreRex.Library;
using Xunit;

namespace EvreRex.iMenu.Tests
{
    /// <summary>
    /// An iMenu whose protected handlers the tests call, as Windows Forms would.
    /// </summary>
    public class TestMenu : iMenu
    {
        /// <summary>
        /// Renders whatever OnPaintBackground draws into a new bitmap of the menu's size, so no
        /// window is needed. The caller disposes the result.
        /// </summary>
        public Bitmap Snapshot()
        {
            Bitmap b = new Bitmap(Width, Height);
            using (Graphics g = Graphics.FromImage(b))
            {
                OnPaintBackground(new PaintEventArgs(g, ClientRectangle));
            }
            return b;
        }
        /// <summary>
        /// Press and Release pass a click count of 1, and MoveTo passes 0, always with the left
        /// button.
        /// </summary>
        public void Press(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        public void MoveTo(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0)); }
        public void Release(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
    }

    public class iMenuTests
    {
        // A 240x320 menu on a 4x4 grid has 60x76 cells; item 0's cell centre is (30, 38).
        private static Bitmap Solid(Color c)
        {
            Bitmap b = new Bitmap(20, 20);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(c);
            }
            return b;
        }

        /// <summary>
        /// Red sits at image index 0 and blue at index 1, so a pressed item using ImageIndexPressed
        /// turns blue. When changes is null, no page-change handler is attached.
        /// </summary>
        private static TestMenu MenuOfThreePages(List<IndexChangedEventArgs> changes)
        {
            TestMenu menu = new TestMenu();
            menu.Size = new Size(240, 320);
            menu.BackColor = Color.White;
            iMenuImageList images = new iMenuImageList();
            images.Images.Add(new TImage { ImageFromBitmap = Solid(Color.Red) });
            images.Images.Add(new TImage { ImageFromBitmap = Solid(Color.Blue) });
            for (int p = 0; p < 3; p++)
            {
                iMenuPage page = new iMenuPage();
                page.Items.Add(new iMenuItem { Text = "Item " + p, ImageIndex = 0, ImageIndexPressed = 1, iMenuImages = images });
                menu.Pages.Add(page);
            }
            if (changes != null)
            {
                menu.ActivePageIndexChanged += (sender, e) => changes.Add(e);
            }
            return menu;
        }

        private static void AssertChange(IndexChangedEventArgs e, int previous, int current)
        {
            Assert.Equal(previous, e.PreviousIndex);
            Assert.Equal(current, e.CurrentIndex);
        }

        [Fact]
        public void ShowsActivePageItemsAndPageDots()
        {
            // Only page 1 is active, yet page 1's item also uses red at index 0, so (30, 38) is
            // red, and the empty second cell at (90, 38) shows the white BackColor.
            TestMenu menu = MenuOfThreePages(null);
            menu.BulletColorSelected = Color.Lime;
            menu.BulletColorUnselected = Color.Black;
            menu.ActivePageIndex = 1;
            using (Bitmap b = menu.Snapshot())
            {
                Assert.Equal(Color.Red.ToArgb(), b.GetPixel(30, 38).ToArgb());
                Assert.Equal(Color.White.ToArgb(), b.GetPixel(90, 38).ToArgb());
                // Three 8-pixel dots 5 apart, centred: page 0 at x 103, page 1 at 116, 4 above the bottom 13.
                Assert.Equal(Color.Black.ToArgb(), b.GetPixel(107, 311).ToArgb());
                Assert.Equal(Color.Lime.ToArgb(), b.GetPixel(120, 311).ToArgb());
            }
        }

        [Fact]
        public void TapOnItemRaisesItemClickedAndMissOrSlideOffRaisesNothing()
        {
            TestMenu menu = MenuOfThreePages(null);
            menu.Snapshot().Dispose();
            List<iMenuItem> clicked = new List<iMenuItem>();
            menu.ItemClicked += item => clicked.Add(item);

            // The tap on (90, 38) lands on the empty second cell. The press on (30, 38) is
            // released at y 80, past row 0's end at 76, so neither raises ItemClicked.
            menu.Press(90, 38);
            menu.Release(90, 38);
            menu.Press(30, 38);
            menu.Release(30, 80);
            Assert.Empty(clicked);

            // The release at (32, 40) stays in cell 0, so it counts as a tap.
            menu.Press(30, 38);
            menu.Release(32, 40);
            Assert.Same(menu.Pages[0].Items[0], Assert.Single(clicked));
            Assert.Equal(0, menu.ActivePageIndex);

            // A menu left at its starting size is tapped on its starting grid.
            TestMenu unsized = new TestMenu();
            unsized.Pages.Add(new iMenuPage());
            unsized.Pages[0].Items.Add(new iMenuItem());
            unsized.ItemClicked += item => clicked.Add(item);
            unsized.Press(10, 10);
            unsized.Release(10, 10);
            Assert.Same(unsized.Pages[0].Items[0], clicked[1]);
        }

        [Fact]
        public void PressedItemIsDrawnAsAnimationOnClickSays()
        {
            TestMenu menu = MenuOfThreePages(null);
            menu.AnimationOnClick = AnimationTypesOnClick.UsePressedImage;
            menu.Press(30, 38);
            using (Bitmap b = menu.Snapshot())
            {
                // UsePressedImage draws ImageIndexPressed, which is blue.
                Assert.Equal(Color.Blue.ToArgb(), b.GetPixel(30, 38).ToArgb());
            }
            menu.AnimationOnClick = AnimationTypesOnClick.ZoomIn;
            menu.Press(30, 38);
            using (Bitmap b = menu.Snapshot())
            {
                // The 20x20 image at (20, 28) grows by 4 on each side.
                Assert.Equal(Color.Red.ToArgb(), b.GetPixel(17, 25).ToArgb());
            }
        }

        [Fact]
        public void SwipeTurnsThePageAndWrapsAround()
        {
            List<IndexChangedEventArgs> changes = new List<IndexChangedEventArgs>();
            TestMenu menu = MenuOfThreePages(changes);
            // A 100-pixel drag to the left moves forward from page 0 to page 1.
            menu.Press(200, 150);
            menu.MoveTo(100, 150);
            menu.Release(100, 150);
            Assert.Equal(1, menu.ActivePageIndex);
            AssertChange(Assert.Single(changes), 0, 1);

            // changes[1] being 0->2 means this assignment from code adds no entry to changes. A
            // drag to the right from page 0 wraps back to the last page, 2.
            menu.ActivePageIndex = 0;
            menu.Press(50, 150);
            menu.MoveTo(150, 150);
            menu.Release(150, 150);
            Assert.Equal(2, menu.ActivePageIndex);
            AssertChange(changes[1], 0, 2);

            // In UpAndDown an upward drag moves forward, and from the last page 2 it wraps to page
            // 0.
            menu.ScrollingMode = ScrollModes.UpAndDown;
            menu.Press(120, 250);
            menu.MoveTo(120, 100);
            menu.Release(120, 100);
            Assert.Equal(0, menu.ActivePageIndex);
            AssertChange(changes[2], 2, 0);
        }

        [Fact]
        public void PagesFromCodeAndOutOfRangeIndexIsIgnored()
        {
            List<IndexChangedEventArgs> changes = new List<IndexChangedEventArgs>();
            TestMenu menu = MenuOfThreePages(changes);
            menu.AnimatePageToNext();
            Assert.Equal(1, menu.ActivePageIndex);
            menu.AnimatePageToPrevious();
            Assert.Equal(0, menu.ActivePageIndex);
            Assert.Equal(2, changes.Count);
            AssertChange(changes[0], 0, 1);
            AssertChange(changes[1], 1, 0);

            // Both Pages.Count and -1 are outside 0..2 and leave the index at 0.
            menu.ActivePageIndex = menu.Pages.Count;
            menu.ActivePageIndex = -1;
            Assert.Equal(0, menu.ActivePageIndex);
        }

        [Fact]
        public void ChangingTheMenuRepaintsAndRemovingActiveLastPageMovesBack()
        {
            TestMenu menu = MenuOfThreePages(null);
            int invalidated = 0;
            menu.Invalidated += (sender, e) => invalidated++;

            menu.Pages[0].Items[0].Text = "Changed";
            Assert.Equal(1, invalidated);
            iMenuPage added = new iMenuPage();
            // The counter is reset after adding the page, so only the item added to the new page
            // is counted.
            menu.Pages.Add(added);
            invalidated = 0;
            added.Items.Add(new iMenuItem { Text = "New" });
            Assert.Equal(1, invalidated);

            // Removing the active last page (3) must move the index back to the new last page, 2.
            menu.ActivePageIndex = 3;
            menu.Pages.RemoveAt(3);
            Assert.Equal(2, menu.ActivePageIndex);

            // Pages set from code are heard as the first ones were.
            menu.Pages = new iMenuPages { new iMenuPage() };
            invalidated = 0;
            menu.Pages[0].Items.Add(new iMenuItem());
            Assert.Equal(1, invalidated);
        }

        [Fact]
        public void ImageFromFileIsDrawnAndColorKeyShowsTheBackground()
        {
            // A unique name avoids clashes. The file is saved in the application's folder because
            // TImage resolves relative names from there.
            string name = "image-" + Guid.NewGuid().ToString("N") + ".png";
            using (Bitmap file = Solid(Color.Magenta))
            {
                using (Graphics g = Graphics.FromImage(file))
                {
                    g.FillRectangle(Brushes.Green, 5, 5, 10, 10);
                }
                file.Save(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), ImageFormat.Png);
            }
            TestMenu menu = MenuOfThreePages(null);
            TImage image = new TImage { ImageFromFile = name };
            // This replaces image 0 in the list that all three items share. This TImage has no
            // bitmap, so it is drawn from the file.
            menu.Pages[0].Items[0].iMenuImages.Images[0] = image;
            using (Bitmap b = menu.Snapshot())
            {
                Assert.Equal(Color.Green.ToArgb(), b.GetPixel(30, 38).ToArgb());
                // The 20x20 file drawn at (20, 28) puts file pixel (1, 1), which is magenta, at
                // (21, 29), and the green square 5..14 covers (30, 38).
                Assert.Equal(Color.Magenta.ToArgb(), b.GetPixel(21, 29).ToArgb());
            }
            // Setting UseColorKey drops the cached Metafile, so the file is reloaded with its
            // top-left magenta made transparent and the white BackColor shows instead.
            image.UseColorKey = true;
            menu.ActivePageIndex = 0;
            using (Bitmap b = menu.Snapshot())
            {
                Assert.Equal(Color.Green.ToArgb(), b.GetPixel(30, 38).ToArgb());
                Assert.Equal(Color.White.ToArgb(), b.GetPixel(21, 29).ToArgb());
            }
        }

        [Fact]
        public void ShowsTheContainerPictureUnderTheMenu()
        {
            Bitmap picture = new Bitmap(300, 400);
            using (Graphics g = Graphics.FromImage(picture))
            {
                g.Clear(Color.Blue);
                g.FillRectangle(Brushes.Orange, 10, 20, 5, 5);
            }
            TransparentContainer container = new TransparentContainer { Size = new Size(300, 400), BackGroundImage = picture };
            TestMenu menu = MenuOfThreePages(null);
            // The menu sits at (10, 20), so its pixel (0, 0) shows the picture's orange square at
            // 10..14, 20..24. Its pixel (6, 6) maps to (16, 26), just outside the square, which is
            // blue.
            menu.Location = new Point(10, 20);
            container.Controls.Add(menu);
            using (Bitmap b = menu.Snapshot())
            {
                Assert.Equal(Color.Orange.ToArgb(), b.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), b.GetPixel(6, 6).ToArgb());
            }
        }

        [Fact]
        public void DesignerFindsShouldSerializeAndResetForDimension()
        {
            TestMenu menu = MenuOfThreePages(null);
            // The descriptor's ShouldSerializeValue and ResetValue report whether Dimension
            // differs from its default of 4x4 and restore that default.
            PropertyDescriptor dimension = TypeDescriptor.GetProperties(menu)["Dimension"];
            Assert.False(dimension.ShouldSerializeValue(menu));
            menu.Dimension = new Size(3, 3);
            Assert.True(dimension.ShouldSerializeValue(menu));
            dimension.ResetValue(menu);
            Assert.Equal(new Size(4, 4), menu.Dimension);
        }
    }
}
