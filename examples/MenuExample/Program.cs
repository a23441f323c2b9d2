/*
 * Builds a 240x320 form that shows an iMenu over a gradient backdrop, and prints clicked items and
 * page changes to standard output. The image list gets four coloured squares and one image file,
 * and all eighteen items share it. Each of the three pages holds six items. The form's main menu
 * turns the pages from code. Controls are nested form, then container, then menu, and
 * Application.Run blocks until the form closes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using EvreRex.iMenu;
using EvreRex.Library;

namespace MenuExample
{
    /// <summary>
    /// Plays the caller of the iMenu: a small form holding one menu of three pages
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the thread that runs the message
        /// loop.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Form form = new Form { Text = "iMenu example", ClientSize = new Size(240, 320) };
            // TransparentContainer draws its picture unscaled at the top-left, so the backdrop is
            // made exactly the size of the client area.
            TransparentContainer container = new TransparentContainer { Dock = DockStyle.Fill, BackGroundImage = Backdrop(240, 320) };
            iMenu menu = new iMenu { Dock = DockStyle.Fill, ForeColor = Color.White, VibratePeriod = 40 };

            iMenuImageList images = new iMenuImageList();
            foreach (Color colour in new Color[] { Color.Red, Color.Green, Color.RoyalBlue, Color.Orange })
            {
                images.Images.Add(new TImage { ImageFromBitmap = Square(colour) });
            }
            // This is index 4. A relative name is resolved against the application's folder, and
            // if no such file exists, GetImageMetaFile returns null.
            images.Images.Add(new TImage { ImageFromFile = "icon.png" });
            for (int p = 0; p < 3; p++)
            {
                iMenuPage page = new iMenuPage();
                for (int i = 0; i < 6; i++)
                {
                    // Page 1's first item shows the file image at index 4. Every other item cycles
                    // through the squares, for example p=1, i=3 gives (3+1)%4 = 0, the red one.
                    page.Items.Add(new iMenuItem { Text = "P" + (p + 1) + "-" + (i + 1), ImageIndex = (p == 0 && i == 0) ? 4 : (i + p) % 4, iMenuImages = images });
                }
                menu.Pages.Add(page);
            }
            menu.ItemClicked += item => Console.WriteLine("Clicked: " + item.Text);
            menu.ActivePageIndexChanged += (sender, e) => Console.WriteLine("Page: " + e.PreviousIndex + " -> " + e.CurrentIndex);

            form.Menu = new MainMenu(new MenuItem[]
            {
                new MenuItem("Previous", (sender, e) => menu.AnimatePageToPrevious()),
                new MenuItem("Next", (sender, e) => menu.AnimatePageToNext())
            });
            container.Controls.Add(menu);
            form.Controls.Add(container);
            Application.Run(form);
        }

        static Bitmap Square(Color colour)
        {
            Bitmap b = new Bitmap(32, 32);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.White);
                using (SolidBrush brush = new SolidBrush(colour))
                {
                    // This leaves a 2-pixel white border: 2 + 28 = 30, which is 2 short of 32 on
                    // each axis.
                    g.FillRectangle(brush, 2, 2, 28, 28);
                }
            }
            return b;
        }

        static Bitmap Backdrop(int width, int height)
        {
            Bitmap b = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(b))
            using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(0, 0, width, height), Color.MidnightBlue, Color.Teal, 90F))
            {
                g.FillRectangle(brush, 0, 0, width, height);
            }
            return b;
        }
    }
}
