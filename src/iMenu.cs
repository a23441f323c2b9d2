/*
 * Shows the active page of an iMenuPages collection as a grid of items, each an image with text,
 * over a background and a row of page-indicator bullets. Taps on an item can vibrate, play press
 * feedback and raise ItemClicked, while drags move pages with animated slides and raise
 * ActivePageIndexChanged. Everything is composed into a cached bitmap, backDrop, and then copied
 * to the screen. Property setters and change handlers drop that bitmap and invalidate, so the next
 * OnPaintBackground rebuilds it through DrawBase. During a gesture, OnMouseDown hit-tests against
 * the cell rectangles that GetGridSize keeps in ItemSize, OnMouseMove builds up offset and draws
 * straight through the stored Graphics g, and OnMouseUp chooses between a tap and one of the slide
 * routines, which run Slide, AnimateDown or AnimateUp frame loops.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;

namespace EvreRex.iMenu
{
    /// <summary>
    /// Provides users with the ability to layout menus on either Pocket PC or Smart Phone devices 
    /// with paging capabilities by swiping left and right or up and down
    /// </summary>
    public class iMenu : UserControl
    {
        /// <summary>
        /// A method which will be used for the ActivePageIndexChanged Event
        /// which takes a Object and IndexChangedEventArgs as parameters
        /// and will return a void type
        /// </summary>
        /// <param name="sender">This Object holding a reference to the sender</param>
        /// <param name="e">The EventArgs object holding the index of the previous active page and the current active page</param>
        public delegate void ActivePageIndexChangedEventHandler(object sender, IndexChangedEventArgs e);
        /// <summary>
        /// A method which will be used for the ItemClicked Event
        /// </summary>
        /// <param name="SelectedMenuItems">An iMenuItem instance which represents the selected iMenuItem in the ActivePage collection</param>
        public delegate void ItemClickedHandler(iMenuItem SelectedMenuItems);
        /// <summary>
        /// Imports the necesseraly dynamic link libraries which will help us to draw our PNG's properly
        /// </summary>
        [DllImport("PNGNative.dll", EntryPoint = "DrawPNG", SetLastError = true)]
        static extern int DrawPNG(IntPtr Filename, IntPtr hDC, int x, int y);

        //Following are the global declerations
        private AnimationTypesOnClick m_AnimationTypesOnClick = AnimationTypesOnClick.ZoomOut;
        /// <summary>
        /// The pages shown by the control, indexed by m_ActivePageIndex. The constructor and the
        /// Pages setter attach handlers to it, so item and page changes repaint the control.
        /// </summary>
        private iMenuPages m_Pages;
        /// <summary>
        /// Index of the page being shown. The ActivePageIndex setter only accepts values from 0 to
        /// Pages.Count - 1.
        /// </summary>
        private int m_ActivePageIndex;
        /// <summary>
        /// Index of the grid cell hit by the current press, or -1 when the press hit no cell that
        /// holds an item. OnItemClicked and the press feedback in DrawBasic both read it.
        /// </summary>
        private int m_PressedItemIndex;
        /// <summary>
        /// Page index saved by the slide routines before they change the page, then reported as the
        /// old index in IndexChangedEventArgs.
        /// </summary>
        private int m_PreviousIndex;
        /// <summary>
        /// When true, moving past the last page goes to page 0, and moving back from page 0 goes to
        /// the last page.
        /// </summary>
        private bool m_WrapAround = true;
        /// <summary>
        /// Vibration length passed to VibrationHelper on a tap. 0 turns vibration off, and the
        /// setter keeps it between 0 and 9999.
        /// </summary>
        private int m_VibratePeriod;
        private Color m_BulletColorSelected;
        private Color m_BulletColorUnselected;
        private Color m_BulletColorBorder;
        /// <summary>
        /// Pointer position at the last mouse event. Each move replaces it, so offset grows by the
        /// step since the previous event, not by the distance from the press.
        /// </summary>
        private Point downPoint = new Point(0, 0);
        /// <summary>
        /// Pointer position at the press, kept for the whole gesture. The tap threshold is measured
        /// from this point.
        /// </summary>
        private Point downPointLast = new Point(0, 0);
        /// <summary>
        /// Drag displacement built up during a gesture, along the ScrollingMode axis only. Negative
        /// means the finger moved left or up. It is reset to 0,0 when the finger is released.
        /// </summary>
        private Point offset = new Point(0, 0);
        /// <summary>
        /// The threshold where by the distance between MouseUp and MouseDown
        /// will fire a ItemClick event instead of an paging etc.
        /// </summary>		
        private int m_ThresholdForItemClick = 50;
        /// <summary>
        /// Grid columns (Width) and rows (Height) per page, 4x4 by default. Both are used as
        /// divisors when cell sizes are worked out, so each must be greater than 0.
        /// </summary>
        private Size m_Dimension;
        private ScrollModes m_ScrollingMode;
        /// <summary>
        /// Hit rectangles for each grid cell in row-major order: cell i is in column i % columns
        /// and row i / columns. GetGridSize rebuilds it.
        /// </summary>
        private List<Rectangle> ItemSize = new List<Rectangle>();
        private Bitmap m_BackgroundImage;
        private Margins m_TextMargins;
        /// <summary>
        /// Cached full-control bitmap that every drawing path composes into before copying it to
        /// the screen. Null means it must be rebuilt. DisposeBackDrop followed by Invalidate is the
        /// usual way to force a fresh picture.
        /// </summary>
        private Bitmap backDrop;
        /// <summary>
        /// Set once the current gesture counts as a drag rather than a tap. OnMouseUp clears it at
        /// the end of each gesture.
        /// </summary>
        private bool dragging;
        /// <summary>
        /// True while a press should show its feedback (zoom or pressed image) on the pressed cell
        /// in DrawBasic.
        /// </summary>
        private bool zoom;
        private VibrationHelper m_Vibrator = new VibrationHelper();
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of the iMenu control
        /// </summary>
        public iMenu()
        {
            // InitializeControl must run before the TextMargins subscription below, because it
            // creates the Margins object that the subscription attaches to.
            InitializeComponent();
            InitializeControl();
            m_Pages = new iMenuPages();
            // Item changes on any page rebuild the cached picture through m_Pages_ItemChanged.
            m_Pages.AddItemChangedHandler(new iMenuItem.ItemChangedEventHandler(m_Pages_ItemChanged));
            m_Pages.PropertyChanged += new PropertyChangedEventHandler(m_Pages_PropertyChanged);
            // Tracks the parent so that a parent which reports property changes can force
            // repaints, which the transparent backdrop needs.
            this.ParentChanged += new EventHandler(iMenu_ParentChanged);
            m_TextMargins.PropertyChanged += new PropertyChangedEventHandler(m_TextMargins_PropertyChanged);
        }
        /// <summary>
        /// Margin changes move the text inside each cell, so the cached picture and the hit grid
        /// are rebuilt and a repaint is queued.
        /// </summary>
        private void m_TextMargins_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DisposeBackDrop();
            GetGridSize();
            Invalidate();
        }
        /// <summary>
        /// The event which will be raised when the ActivePageIndex is changed
        /// </summary>
        public event ActivePageIndexChangedEventHandler ActivePageIndexChanged;
        /// <summary>
        /// Raises the ActivePageIndexChanged Event
        /// </summary>
        protected virtual void OnActivePageIndexChanged()
        {
            // Raised only by the slide routines, and only when the page actually changed. Setting
            // ActivePageIndex directly does not raise it.
            if (this.ActivePageIndexChanged != null)
            {
                // m_PreviousIndex was saved by the slide routine before it changed
                // m_ActivePageIndex, so the arguments carry the old and new page.
                IndexChangedEventArgs e = new IndexChangedEventArgs(m_PreviousIndex, m_ActivePageIndex);
                this.ActivePageIndexChanged(this, e);
            }
        }
        /// <summary>
        /// The event which will be raised when the ItemClicked is invoked
        /// </summary>
        public event ItemClickedHandler ItemClicked;
        /// <summary>
        /// Raises the ItemClicked Event
        /// </summary>
        protected virtual void OnItemClicked()
        {
            // The checks below raise ItemClicked only when the pressed index names a real item on
            // a real active page. A tap on an empty cell, where m_PressedItemIndex is -1 or past
            // the item count, raises nothing.
            if (this.ItemClicked != null)
            {
                if (m_ActivePageIndex < m_Pages.Count)
                {
                    if (m_ActivePageIndex >= 0)
                    {
                        if (m_PressedItemIndex < m_Pages[this.m_ActivePageIndex].Items.Count)
                        {
                            if (m_PressedItemIndex >= 0)
                            {
                                this.ItemClicked(m_Pages[this.m_ActivePageIndex].Items[m_PressedItemIndex]);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the distance in pixels a touch may move and still count as an item click
        /// </summary>
        public int ThresholdForItemClick
        {
            // Used as the tap tolerance from the press point, and also as the upper bound of the
            // swipe sensitivity in OnMouseUp.
            get { return m_ThresholdForItemClick; }
            set { m_ThresholdForItemClick = value; }
        }
        /// <summary>
        /// Gets or sets the margins around the Text relative to the bounding ItemSize
        /// </summary>
        public Margins TextMargins
        {
            get { return m_TextMargins; }
            set
            {
                // Margins is compared here by reference. Changing a value on the current object
                // goes through m_TextMargins_PropertyChanged, which follows the new object.
                if (m_TextMargins != value)
                {
                    // The handler is removed from the old Margins object before the new one is
                    // taken, so later edits to the old object no longer repaint this control.
                    m_TextMargins.PropertyChanged -= new PropertyChangedEventHandler(m_TextMargins_PropertyChanged);
                    m_TextMargins = value;
                    m_TextMargins.PropertyChanged += new PropertyChangedEventHandler(m_TextMargins_PropertyChanged);
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Horizontal and vertical text placement inside each cell, turned into a StringFormat by
        /// GetTextStringFormat.
        /// </summary>
        private Alignment m_TextAlignment;
        private Alignment m_DefaultTextAlignment = Alignment.BottomCenter;
        /// <summary>
        /// Diameter of a page bullet: 8 pixels at 96 DPI, 16 at 192 DPI.
        /// </summary>
        private int BulletSize
        {
            get
            {
                return (int)(Scale * 8);
            }
        }
        /// <summary>
        /// Top edge of the bullet row, 13 scaled pixels above the bottom. A 320-high control at
        /// Scale 1 gives 307, so 8-pixel bullets end at 315.
        /// </summary>
        private int BulletPosition
        {
            get
            {
                return (int)(this.Height - (13f * Scale));
            }
        }
        /// <summary>
        /// Vertical space for text, already scaled. The grid and drawing code multiply it by Scale
        /// again, so at Scale 2 the space taken off the cell height is 60 pixels rather than 30.
        /// </summary>
        private int TextHeight
        {
            get
            {
                return (int)(Scale * 15);
            }
        }

        /// <summary>
        /// Gets or sets the color of the selected page indicator
        /// </summary>
        public Color BulletColorSelected
        {
            get { return m_BulletColorSelected; }
            set { m_BulletColorSelected = value; }
        }
        /// <summary>
        /// The designer writes the property only when it differs from White, the value set by
        /// InitializeControl and ResetBulletColorSelected.
        /// </summary>
        protected bool ShouldSerializeBulletColorSelected()
        {
            return BulletColorSelected != Color.White;
        }
        /// <summary>
        /// Resets the BulletColorSelected back to Default
        /// </summary>
        public void ResetBulletColorSelected()
        {
            m_BulletColorSelected = Color.White;
        }
        /// <summary>
        /// Gets or sets the color of the unselected page indicators
        /// </summary>
        public Color BulletColorUnselected
        {
            get { return m_BulletColorUnselected; }
            set { m_BulletColorUnselected = value; }

        }
        /// <summary>
        /// Black is the default, matching InitializeControl and ResetBulletColorUnselected.
        /// </summary>
        protected bool ShouldSerializeBulletColorUnselected()
        {
            return BulletColorUnselected != Color.Black;
        }
        /// <summary>
        /// Resets the BulletColorUnselected to default
        /// </summary>
        public void ResetBulletColorUnselected()
        {
            m_BulletColorUnselected = Color.Black;
        }
        /// <summary>
        /// Gets or sets the color of the page indicator border
        /// </summary>
        public Color BulletColorBorder
        {
            get { return m_BulletColorBorder; }
            set { m_BulletColorBorder = value; }
        }
        /// <summary>
        /// White is the default, matching InitializeControl and ResetBulletColorBorder.
        /// </summary>
        protected bool ShouldSerializeBulletColorBorder()
        {
            return BulletColorBorder != Color.White;
        }
        /// <summary>
        /// Resets BulletColorBorder back to default
        /// </summary>
        public void ResetBulletColorBorder()
        {
            m_BulletColorBorder = Color.White;
        }
        /// <summary>
        /// Gets or sets the BackgroundImage
        /// </summary>
        public Bitmap BackgroundImage
        {
            get { return m_BackgroundImage; }
            set
            {
                // The image is drawn at its own size from the top-left corner. The cached picture
                // is dropped so the next paint uses it.
                m_BackgroundImage = value;
                DisposeBackDrop();
                Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets the size of the grid which will be used to indicate how large each ItemSize would be
        /// </summary>
        public Size Dimension
        {
            get { return m_Dimension; }
            set
            {
                // A new grid changes every cell rectangle, so the hit grid is rebuilt before the
                // repaint.
                m_Dimension = value;
                GetGridSize();
                DisposeBackDrop();
                Invalidate();
            }
        }
        protected bool ShouldSerializeDimension()
        {
            // 4x4 is the default grid, matching InitializeControl.
            return Dimension != new Size(4, 4);
        }
        /// <summary>
        /// Resets the Dimension back to default
        /// </summary>
        public void ResetDimension()
        {
            Dimension = new Size(4, 4);
        }
        /// <summary>
        /// Gets or sets the ScrollingMode
        /// </summary>
        public ScrollModes ScrollingMode
        {
            get { return m_ScrollingMode; }
            // No repaint is needed here. The mode is read by the gesture handlers, the slide
            // routines and DrawPage.
            set { m_ScrollingMode = value; }
        }
        protected bool ShouldSerializeScrollingMode()
        {
            // LeftAndRight is the default, matching InitializeControl.
            return ScrollingMode != ScrollModes.LeftAndRight;
        }
        /// <summary>
        /// Resets the ScrollingMode back to default
        /// </summary>
        public void ResetScrollingMode()
        {
            this.m_ScrollingMode = ScrollModes.LeftAndRight;
        }
        /// <summary>
        /// Gets or sets the ActivePage and ensures that
        /// the ActivePage which will be viewed will always be
        /// in range of the Page indexer
        /// </summary>
        public int ActivePageIndex
        {
            get
            {
                return m_ActivePageIndex;
            }
            set
            {
                // Out-of-range values are ignored and the current page stays. With no pages, every
                // value is ignored.
                if (this.m_Pages.Count > value)
                {
                    if (value >= 0)
                    {
                        // Only the field is set. ActivePageIndexChanged is not raised from here.
                        m_ActivePageIndex = value;
                        DisposeBackDrop();
                        this.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the Pages list
        /// </summary>
        public iMenuPages Pages
        {
            get
            {
                return m_Pages;
            }
            set
            {
                // The new collection gets the item and property handlers so its changes repaint
                // the control. ActivePageIndex keeps its current value.
                m_Pages = value;
                m_Pages.AddItemChangedHandler(new iMenuItem.ItemChangedEventHandler(m_Pages_ItemChanged));
                m_Pages.PropertyChanged += new PropertyChangedEventHandler(m_Pages_PropertyChanged);
                DisposeBackDrop();
                Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets the VibratePeriod when the user presses an item on the iMenu
        /// </summary>
        public int VibratePeriod
        {
            get { return m_VibratePeriod; }
            set
            {
                // Values below 0 or from 10000 upward are ignored and the previous period stays.
                if ((value > -1) && (value < 10000))
                {
                    m_VibratePeriod = value;
                }
            }
        }
        protected bool ShouldSerializeVibratePeriod()
        {
            // 0, no vibration, is the default.
            return VibratePeriod != 0;
        }
        /// <summary>
        /// Resets the VibratePeriod back to its default
        /// </summary>
        public void ResetVibratePeriod()
        {
            m_VibratePeriod = 0;
        }
        /// <summary>
        /// Gets or sets the Animation which should occur when clicking on an specific menu
        /// </summary>
        public AnimationTypesOnClick AnimationOnClick
        {
            // ZoomIn, ZoomOut and UsePressedImage change the pressed cell while the finger is
            // down. ZoomOutWholePage shrinks the whole picture when a tap is released.
            get { return this.m_AnimationTypesOnClick; }
            set { m_AnimationTypesOnClick = value; }
        }
        protected bool ShouldSerializeAnimationOnClick()
        {
            // ZoomOut is the default, matching the field initializer and ResetAnimationOnClick.
            return this.AnimationOnClick != AnimationTypesOnClick.ZoomOut;
        }
        /// <summary>
        /// Resets the AnimationOnClick back to its default
        /// </summary>
        public void ResetAnimationOnClick()
        {
            this.m_AnimationTypesOnClick = AnimationTypesOnClick.ZoomOut;
        }
        /// <summary>
        /// Gets or sets the TextAlignment of the iMenuItems
        /// </summary>
        public Alignment TextAlignment
        {
            get
            {
                return this.m_TextAlignment;
            }
            set
            {
                // Only a real change drops the cached picture and repaints.
                if (value != m_TextAlignment)
                {
                    m_TextAlignment = value;
                    DisposeBackDrop();
                    Invalidate();
                }
            }
        }
        protected bool ShouldSerializeTextAlignment()
        {
            // The default alignment is BottomCenter, taken from m_DefaultTextAlignment.
            return this.TextAlignment != m_DefaultTextAlignment;
        }
        /// <summary>
        /// Resets the TextAlignment back to its default
        /// </summary>
        public void ResetTextAlignment()
        {
            // The default alignment is BottomCenter, set from m_DefaultTextAlignment.
            this.m_TextAlignment = m_DefaultTextAlignment;
            DisposeBackDrop();
            Invalidate();
        }
        private void m_Pages_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When pages are removed and the active index now points past the end, it is clamped
            // to the last page. For example, with 3 pages, page 2 active and one page removed, the
            // index becomes 1. The setter already drops the picture and invalidates, so the method
            // returns. With no pages left the index is kept and the control only repaints.
            if (e.PropertyName.Equals("PAGES_PROPERTY_NAME") && ActivePageIndex >= Pages.Count && Pages.Count > 0)
            {
                ActivePageIndex = Pages.Count - 1;
                return;
            }
            DisposeBackDrop();
            Invalidate();
        }
        private void m_Pages_ItemChanged(object sender, iMenuItem item)
        {
            // Any change to any item on any page repaints the whole control.
            DisposeBackDrop();
            Invalidate();
        }


        /// <summary>
        /// Sets the default Paint Methodology which should occur when this function gets called
        /// </summary>
        /// <param name="e">Its a Evented Instance of the OnPaintBackground Method</param>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
            //Draw on a graphics object and into the OnPaintBackground
            isPainting = true;
            // isPainting is set while painting, so parent property changes raised
            // during the paint do not throw away the backdrop and trigger a second repaint.
            DrawBase(e.Graphics, new Point());
            // Cleared after drawing, so later parent changes can trigger repaints again.
            isPainting = false;
        }
        /// <summary>
        /// Sets the default Paint Methodology which should occur when this function gets called
        /// </summary>
        /// <param name="e">Its a Evented Instance of the OnPaint Method</param>
        protected override void OnPaint(PaintEventArgs e)
        {
        }
        /// <summary>
        /// The parent this control listens to, kept so its handler can be removed when the control
        /// moves to another parent.
        /// </summary>
        private INotifyPropertyChanged m_NotifyingParent;
        /// <summary>
        /// Runs on every parent change. It drops the old subscription and subscribes to the new
        /// parent only when that parent implements INotifyPropertyChanged.
        /// </summary>
        private void iMenu_ParentChanged(object sender, EventArgs e)
        {
            // The previous parent is no longer listened to, so it neither repaints nor holds this
            // control.
            if (m_NotifyingParent != null)
            {
                m_NotifyingParent.PropertyChanged -= new PropertyChangedEventHandler(m_Parent_PropertyChanged);
                m_NotifyingParent = null;
            }
            if (this.Parent != null)
            {
                INotifyPropertyChanged parent = this.Parent as INotifyPropertyChanged;
                if (parent != null)
                {
                    parent.PropertyChanged += new PropertyChangedEventHandler(m_Parent_PropertyChanged);
                    m_NotifyingParent = parent;
                }
            }
        }
        /// <summary>
        /// True only while OnPaintBackground is drawing.
        /// </summary>
        bool isPainting;
        /// <summary>
        /// A parent property change, such as a new parent background, makes the transparent
        /// backdrop out of date, so the picture is rebuilt. Changes raised during this control's
        /// own paint are skipped.
        /// </summary>
        void m_Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (isPainting)
            {
                return;
            }
            DisposeBackDrop();
            Invalidate();
        }
        /// <summary>
        /// The cached bitmap has the old size and CreateBackDrop never resizes it, so it is
        /// dropped. The grid is rebuilt because cell sizes depend on Width and Height.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            DisposeBackDrop();
            GetGridSize();
            base.OnResize(e);
        }
        /// <summary>
        /// Makes the bitmap only when none exists, at the current client size. An existing bitmap
        /// is reused whatever its size, which is why size-changing code disposes it first.
        /// </summary>
        private void CreateBackDrop()
        {
            if (backDrop == null)
            {
                backDrop = new Bitmap(ClientRectangle.Width, ClientRectangle.Height);
            }
        }
        /// <summary>
        /// Releases the cached bitmap and sets it to null, so the next drawing call makes a new
        /// one.
        /// </summary>
        private void DisposeBackDrop()
        {
            if (backDrop != null)
            {
                backDrop.Dispose();
                backDrop = null;
            }
        }
        /// <summary>
        /// True from an accepted left press until its release. Move and up events without it are
        /// handed to the base class untouched.
        /// </summary>
        private bool touchDown = false;
        /// <summary>
        /// Sets the default OnMouseDown Method when the MouseDown event occurs on this iMenu instance
        /// </summary>
        /// <param name="e">The mouse event arguments</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // This is only a left-button press with a valid active page. Any other press is passed
            // to the base class and starts no gesture, so touchDown stays false and the move and
            // up handlers ignore it.
            if (e.Button != MouseButtons.Left | m_ActivePageIndex < 0 || m_ActivePageIndex >= m_Pages.Count)
            {
                base.OnMouseDown(e);
                return;
            }
            // Each gesture starts as a possible tap with no pressed cell.
            dragging = false;
            m_PressedItemIndex = -1;
            // For press-feedback animations the cached picture is dropped and a repaint queued.
            // Invalidate only queues the paint, so the hit test below has set m_PressedItemIndex
            // before DrawBasic draws the pressed cell.
            if (m_AnimationTypesOnClick == AnimationTypesOnClick.ZoomIn ||
                m_AnimationTypesOnClick == AnimationTypesOnClick.ZoomOut ||
                m_AnimationTypesOnClick == AnimationTypesOnClick.UsePressedImage)
            {
                zoom = true;
                DisposeBackDrop();
                Invalidate();
            }
            // Both points start at the press. downPoint then follows the finger, while
            // downPointLast stays put for the threshold checks.
            downPoint = new Point(e.X, e.Y);
            downPointLast = new Point(e.X, e.Y);
            // Hit test over the active page's items against the grid cells. Only cells that hold
            // an item can be hit, and the first cell containing the point wins, which leaves
            // m_PressedItemIndex at -1 when the press lands on an empty cell or outside the grid.
            for (int i = 0; i < m_Pages[m_ActivePageIndex].Items.Count; i += 1)
            {
                if (i < ItemSize.Count)
                {
                    if (ItemSize[i].Contains(downPoint))
                    {
                        m_PressedItemIndex = i;
                        break;
                    }
                }
            }

            base.OnMouseDown(e);
            // touchDown is set after the base call, and the tick count is taken so OnMouseUp can
            // tell a quick swipe from a slow drag.
            touchDown = true;
            EventStartTime = Environment.TickCount;
        }
        /// <summary>
        /// Environment.TickCount in milliseconds at the last accepted press.
        /// </summary>
        int EventStartTime;
        /// <summary>
        /// Sets the default OnMouseMove Method when the MouseMove event occurs on this iMenu instance
        /// </summary>
        /// <param name="e">The mouse event arguments</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The gesture is followed only while a left press accepted by OnMouseDown is down and
            // the active page is valid.
            if (!touchDown | e.Button != MouseButtons.Left | m_ActivePageIndex < 0 || m_ActivePageIndex >= m_Pages.Count)
            {
                base.OnMouseMove(e);
                return;
            }
            if (!dragging)
            {
                // Once any of these hold, the gesture is treated as a drag and not a tap: the
                // press missed every item, it began outside the item's cell, or the finger has
                // moved more than the threshold from the press point (downPointLast) on either
                // axis. dragging stays set for the rest of the gesture.
                if ((m_PressedItemIndex == -1 || (ItemSize.Count > m_PressedItemIndex && m_PressedItemIndex >= 0 && !ItemSize[m_PressedItemIndex].Contains(downPoint))) || Math.Abs(downPointLast.X - e.X) > m_ThresholdForItemClick || Math.Abs(downPointLast.Y - e.Y) > m_ThresholdForItemClick)
                {
                    // Clearing zoom returns the pressed cell to its normal look the next time it
                    // is drawn.
                    dragging = true;
                    zoom = false;
                }
            }
            // With one page nothing follows the finger. Otherwise offset gains the step since the
            // last event on the scroll axis. For example, a press at x 200 that moves to 180 and
            // then 150 gives offset.X of -20 and then -50.
            if (Pages.Count > 1)
            {
                if (this.ScrollingMode == ScrollModes.LeftAndRight)
                    offset.X -= (downPoint.X - e.X);
                else
                    offset.Y -= (downPoint.Y - e.Y);
                // Draws straight to the stored Graphics rather than waiting for a paint, so the
                // page tracks the finger. A non-zero offset makes DrawBasic also draw the
                // neighbouring page.
                DrawBase(g, offset);
            }
            // Becomes the reference point for the next move's step.
            downPoint = new Point(e.X, e.Y);
            base.OnMouseMove(e);
        }
        /// <summary>
        /// Graphics made by CreateGraphics in InitializeControl and used for drawing outside the
        /// paint cycle, such as drags, slides and the whole-page zoom. Dispose releases it.
        /// </summary>
        Graphics g;
        /// <summary>
        /// Sets the default OnMouseUp Method when the MouseUp event occurs on this iMenu instance
        /// </summary>
        /// <param name="e">The mouse event arguments</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Same gate as OnMouseMove: only the release of an accepted left press with a valid
            // active page is handled.
            if ((!touchDown) | (e.Button != MouseButtons.Left) | (m_ActivePageIndex < 0) || (m_ActivePageIndex >= m_Pages.Count))
            {
                base.OnMouseUp(e);
                return;
            }
            else
            {
                if (this.ScrollingMode == ScrollModes.LeftAndRight)
                    offset.X -= (downPoint.X - e.X);
                else
                    offset.Y -= (downPoint.Y - e.Y);
            }
            // The gesture ends here, and any press feedback is cleared before the final repaint.
            touchDown = false;
            zoom = false;
            // The tap test is repeated at the release point. The gesture is a drag if no item was
            // pressed, if the finger was released outside the pressed cell, or if the release is
            // more than the threshold from the press point on either axis.
            if (m_PressedItemIndex == -1 || (ItemSize.Count > m_PressedItemIndex && m_PressedItemIndex >= 0) && (!ItemSize[m_PressedItemIndex].Contains(new Point(e.X, e.Y))) || Math.Abs(downPointLast.X - e.X) > m_ThresholdForItemClick || Math.Abs(downPointLast.Y - e.Y) > m_ThresholdForItemClick)
            {
                this.dragging = true;
            }
            // Smallest drag that turns a page: the lesser of the tap threshold and half a cell
            // width. With threshold 50 and 60-pixel cells that is 30 pixels. It reads the first
            // grid cell, so the grid must not be empty.
            int sensitivity = Math.Min(m_ThresholdForItemClick, (ItemSize[0].Width / 2));
            if (!dragging)
            {
                // Tap path: the whole-page zoom plays first, then the vibration, then ItemClicked,
                // so handlers run after the animation with the page unchanged.
                if (m_AnimationTypesOnClick == AnimationTypesOnClick.ZoomOutWholePage)
                {
                    ZoomOut(g, this.BackColor, this.backDrop);
                }
                Vibrate();
                OnItemClicked();
                DisposeBackDrop();
                Invalidate();
            }
            else
            {
                // Paging needs at least two pages. A drag that does not pass the sensitivity turns
                // no page, and the offset reset below draws the page back at rest.
                if (Pages.Count > 1 && ItemSize.Count >= 1)
                {
                    if (Math.Abs(offset.X) > sensitivity || Math.Abs(offset.Y) > sensitivity)
                    {
                        int eventEndTime = Environment.TickCount;
                        // A swipe finished within one second turns the page as soon as it passes
                        // the sensitivity above. Slower drags go to AnimateSlowSlide, which
                        // uses half the control size instead.
                        if (eventEndTime - EventStartTime < 1000)
                        {
                            // Quick swipes use the axis-specific routines, which turn the page in
                            // the direction of the offset whatever its size.
                            if (this.ScrollingMode == ScrollModes.LeftAndRight)
                            {
                                AnimateLandscapeSlide();
                            }
                            else
                            {
                                AnimatePortraitSlide();
                            }
                        }
                        else
                        {
                            // Slow drags must cover half the control width or height to turn the
                            // page. Shorter ones slide back.
                            AnimateSlowSlide();
                        }
                    }

                }

            }
            // The drag displacement is cleared and a full repaint queued, so the control is
            // redrawn at rest after any animation.
            offset = new Point(0, 0);
            DisposeBackDrop();
            Invalidate();
            // dragging is cleared last, so the next press starts as a possible tap.
            dragging = false;
            // Handed to the base class after the gesture state is reset.
            base.OnMouseUp(e);
        }
        /// <summary>
        /// Forces an similar Touch effect as what normal Windows Mobile Dialogs use on Buttons
        /// </summary>
        protected internal void Vibrate()
        {
            // A period of 0 turns vibration off.
            if (VibratePeriod > 0)
            {
                m_Vibrator.Vibrate(VibratePeriod);
            }
        }
        /// <summary>
        /// Animates a vertical slide either upwards or downwards
        /// The slide is based on the relative distance between MouseDown and MouseUp events
        /// </summary>
        private void AnimatePortraitSlide()
        {
            // Saved so the event fires only if the slide changes the page, and so it reports the
            // old index.
            this.m_PreviousIndex = ActivePageIndex;
            // offset.Y below 0 means an upward drag, which goes to the next page. On an inner page
            // plusMinus is -1, so AnimateDown pushes the current page up while the next page,
            // drawn one height below, follows it in. Wrap-around on the last page does the same
            // with page 0 as the target.
            if (offset.Y < 0)
            {
                int plusMinus = ActivePageIndex + 1 >= Pages.Count ? 1 : -1;
                if (m_WrapAround && ActivePageIndex >= Pages.Count - 1)
                {
                    plusMinus = -1;
                    Slide(g, offset, plusMinus, ActivePageIndex, 0);
                    ActivePageIndex = 0;
                }
                else
                {
                    // Without wrap-around on the last page, plusMinus is 1 and AnimateUp slides
                    // the current page back to rest. The page index is not changed.
                    Slide(g, offset, plusMinus, ActivePageIndex, ActivePageIndex + 1);
                    if (ActivePageIndex < Pages.Count - 1)
                    {
                        ActivePageIndex++;
                    }
                }
            }
            else if (offset.Y > 0)
            {
                // A downward drag goes to the previous page. The previous page is drawn one height
                // above the finger position, p.Y = offset.Y - Height. AnimateUp then brings it
                // down to 0. With Height 320 and offset 40, it starts at -280 while the current
                // page sits at 40.
                int plusMinus = ActivePageIndex == 0 ? -1 : 1;
                if (m_WrapAround && ActivePageIndex == 0)
                {
                    plusMinus = 1;
                    Slide(g, new Point(offset.X, offset.Y - this.Height), plusMinus, Pages.Count - 1, ActivePageIndex);
                    ActivePageIndex = Pages.Count - 1;
                }
                else
                {
                    Slide(g, new Point(offset.X, offset.Y - this.Height), plusMinus, ActivePageIndex - 1, ActivePageIndex);
                    if (ActivePageIndex > 0)
                    {
                        ActivePageIndex--;
                    }
                }
            }
            // The event fires only when the page really changed, not when a slide only returned
            // the page to rest.
            if (ActivePageIndex != m_PreviousIndex)
            {
                OnActivePageIndexChanged();
            }

        }
        /// <summary>
        /// Animates a horizontal slide either left or right
        /// The slide is based on the relative distance between MouseDown and MouseUp events
        /// </summary>
        private void AnimateLandscapeSlide()
        {
            // Horizontal version of AnimatePortraitSlide: a left drag (offset.X below 0) goes to
            // the next page and a right drag to the previous one, with the same wrap-around rules.
            this.m_PreviousIndex = ActivePageIndex;
            if (offset.X < 0)
            {
                // plusMinus is -1 on an inner page, so AnimateDown pushes the current page left
                // while the next page, drawn one width to the right, follows it in.
                int plusMinus = ActivePageIndex + 1 >= Pages.Count ? 1 : -1;
                if (m_WrapAround && ActivePageIndex >= Pages.Count - 1)
                {
                    plusMinus = -1;
                    Slide(g, offset, plusMinus, ActivePageIndex, 0);
                    ActivePageIndex = 0;
                }
                else
                {
                    Slide(g, offset, plusMinus, ActivePageIndex, ActivePageIndex + 1);
                    if (ActivePageIndex < Pages.Count - 1)
                    {
                        ActivePageIndex++;
                    }
                }
            }
            else if (offset.X > 0)
            {
                // The previous page is drawn one width to the left of the finger position and
                // AnimateUp brings it to rest at 0. With Width 240 and offset 50, it starts at
                // -190.
                int plusMinus = ActivePageIndex == 0 ? -1 : 1;
                if (m_WrapAround && ActivePageIndex == 0)
                {
                    plusMinus = 1;
                    Slide(g, new Point(offset.X - this.Width, offset.Y), plusMinus, Pages.Count - 1, ActivePageIndex);
                    ActivePageIndex = Pages.Count - 1;
                }
                else
                {
                    Slide(g, new Point(offset.X - this.Width, offset.Y), plusMinus, ActivePageIndex - 1, ActivePageIndex);
                    if (ActivePageIndex > 0)
                    {
                        ActivePageIndex--;
                    }
                }
            }
            // The event fires only when the page really changed.
            if (ActivePageIndex != m_PreviousIndex)
            {
                OnActivePageIndexChanged();
            }
        }
        /// <summary>
        /// Animates a Slide after a slow drag of the finger
        /// </summary>
        private void AnimateSlowSlide()
        {
            // Slow drags are measured against half the control size. Drags shorter than that slide
            // back, and longer ones turn the page like a quick swipe.
            this.m_PreviousIndex = ActivePageIndex;
            if (this.ScrollingMode == ScrollModes.LeftAndRight)
            {
                // For a 240-wide control this is 120, so a slow drag of 100 pixels slides back and
                // one of 130 turns the page.
                int sensitivity = Width / 2;
                if (offset.X < 0 && Math.Abs(offset.X) < sensitivity)
                {
                    // A short left drag runs AnimateUp from the offset back to 0 with the current
                    // page as the moving page. The next page only shows while it slides out, and
                    // the page index is not changed.
                    Slide(g, offset, 1, ActivePageIndex, ActivePageIndex + 1);
                }
                else if (offset.X > 0 && offset.X >= sensitivity)
                {
                    // A long right drag goes to the previous page, drawn one width to the left and
                    // brought to rest by AnimateUp.
                    int plusMinus = ActivePageIndex == 0 ? -1 : 1;
                    if (m_WrapAround && ActivePageIndex == 0)
                    {
                        plusMinus = 1;
                        Slide(g, new Point(offset.X - this.Width, offset.Y), plusMinus, Pages.Count - 1, ActivePageIndex);
                        // In the wrap-around branch the active page is 0, so the else branch moves
                        // to the last page.
                        if (ActivePageIndex > 0)
                        {
                            ActivePageIndex--;
                        }
                        else
                        {
                            ActivePageIndex = Pages.Count - 1;
                        }
                    }
                    else
                    {
                        Slide(g, new Point(offset.X - this.Width, offset.Y), plusMinus, ActivePageIndex - 1, ActivePageIndex);
                        if (ActivePageIndex > 0)
                        {
                            ActivePageIndex--;
                        }
                    }
                }
                else if ((offset.X < 0) && (Math.Abs(offset.X) >= sensitivity))
                {
                    // A long left drag goes to the next page, wrapping from the last page to page
                    // 0.
                    int plusMinus = ActivePageIndex + 1 >= Pages.Count ? 1 : -1;
                    if (m_WrapAround && ActivePageIndex >= Pages.Count - 1)
                    {
                        plusMinus = -1;
                        Slide(g, offset, plusMinus, ActivePageIndex, 0);
                        ActivePageIndex = 0;
                    }
                    else
                    {
                        Slide(g, offset, plusMinus, ActivePageIndex, ActivePageIndex + 1);
                        if (ActivePageIndex < Pages.Count - 1)
                        {
                            ActivePageIndex++;
                        }
                    }
                }
                else
                {
                    // Short right drag: the previous page sits one width to the left and
                    // AnimateDown moves both pages left until the current page, drawn at p +
                    // Width, is back at 0. On page 0 the previous index is -1, which DrawAction
                    // skips, so only the current page moves.
                    Slide(g, new Point(offset.X - this.Width, offset.Y), -1, ActivePageIndex - 1, ActivePageIndex);

                }
            }
            else
            {
                // Vertical version of the slow-slide rules, using half the control height.
                int sensitivity = Height / 2;
                // As in horizontal mode, a short upward drag plays a slide back to the active page
                // without changing ActivePageIndex.
                if (offset.Y < 0 && Math.Abs(offset.Y) < sensitivity)
                {
                    Slide(g, offset, 1, ActivePageIndex, ActivePageIndex + 1);
                }
                else if (offset.Y > 0 && offset.Y >= sensitivity)
                {
                    // A long downward drag goes to the previous page, wrapping from page 0 to the
                    // last page.
                    int plusMinus = ActivePageIndex == 0 ? -1 : 1;
                    if (m_WrapAround && ActivePageIndex == 0)
                    {
                        plusMinus = 1;
                        Slide(g, new Point(offset.X, offset.Y - this.Height), plusMinus, Pages.Count - 1, ActivePageIndex);
                        if (ActivePageIndex > 0)
                        {
                            ActivePageIndex--;
                        }
                        else
                        {
                            ActivePageIndex = Pages.Count - 1;
                        }
                    }
                    else
                    {
                        Slide(g, new Point(offset.X, offset.Y - this.Height), plusMinus, ActivePageIndex - 1, ActivePageIndex);
                        if (ActivePageIndex > 0)
                        {
                            ActivePageIndex--;
                        }
                    }

                }
                else if ((offset.Y < 0) && (Math.Abs(offset.Y) >= sensitivity))
                {
                    // A long upward drag goes to the next page, wrapping from the last page to
                    // page 0.
                    int plusMinus = ActivePageIndex + 1 >= Pages.Count ? 1 : -1;
                    if (m_WrapAround && ActivePageIndex >= Pages.Count - 1)
                    {
                        plusMinus = -1;
                        Slide(g, offset, plusMinus, ActivePageIndex, 0);
                        ActivePageIndex = 0;
                    }
                    else
                    {
                        Slide(g, offset, plusMinus, ActivePageIndex, ActivePageIndex + 1);
                        if (ActivePageIndex < Pages.Count - 1)
                        {
                            ActivePageIndex++;
                        }
                    }
                }
                else
                {
                    // A short downward drag slides the current page back up to 0 and leaves the
                    // page index unchanged.
                    Slide(g, new Point(offset.X, offset.Y - this.Height), -1, ActivePageIndex - 1, ActivePageIndex);
                }
            }
            // The event fires only if one of the branches above changed the page.
            if (ActivePageIndex != m_PreviousIndex)
            {
                OnActivePageIndexChanged();
            }

        }
        /// <summary>
        /// Animates a manual fade out when user clicks on a menu item
        /// </summary>
        /// <param name="e">The Graphics context</param>
        /// <param name="BackgroundColor">The Background color of the Page</param>
        /// <param name="ScreenImage">The Menu item which were clicked on</param>
        void ZoomOut(Graphics e, System.Drawing.Color BackgroundColor, Bitmap ScreenImage)
        {
            // Makes sure backDrop exists, because each frame draws it scaled into the shrinking
            // rectangle.
            CreateBackDrop();
            Rectangle newRect = ClientRectangle;
            // Each frame trims this many pixels from every side. A 240x320 control at Scale 1
            // draws 220x300, 200x280 and so on down to 20x100, 11 frames in all, before the width
            // reaches 0.
            int initialRadius = (int)(10F * Scale);
            Bitmap BufferOverlay = new Bitmap(ScreenImage.Width, ScreenImage.Height);
            Graphics bufferGr = Graphics.FromImage(BufferOverlay);
            newRect.Inflate(-initialRadius, -initialRadius);
            // Frames are drawn one after another with no timing, so the speed depends on the
            // device. Each frame clears the buffer to BackColor, draws the cached picture into the
            // rectangle and copies the buffer to the screen.
            while (newRect.Width > 0 && newRect.Height > 0)
            {
                bufferGr.Clear(BackColor);
                Rectangle sourceRect = new Rectangle(0, 0, ScreenImage.Width, ScreenImage.Height);
                bufferGr.DrawImage(backDrop, newRect, sourceRect, GraphicsUnit.Pixel);
                e.DrawImage(BufferOverlay, 0, 0);
                newRect.Inflate(-initialRadius, -initialRadius);
            }
            // After the last frame the screen is left blank in BackColor until the repaint that
            // OnMouseUp queues.
            e.Clear(this.BackColor);
            if (bufferGr != null)
            {
                bufferGr.Dispose();
                bufferGr = null;
            }
            if (BufferOverlay != null)
            {
                BufferOverlay.Dispose();
                BufferOverlay = null;
            }
        }
        /// <summary>
        /// Forces an Page Animation to move to a previous page
        /// </summary>
        public void AnimatePageToPrevious()
        {
            // A one-pixel positive offset is enough to choose the previous-page branch of the
            // slide routine without a real drag.
            if (ScrollingMode == ScrollModes.LeftAndRight)
            {
                this.offset = new Point(1, 0);
                AnimateLandscapeSlide();
            }
            else
            {
                this.offset = new Point(0, 1);
                AnimatePortraitSlide();
            }
            DisposeBackDrop();
            // The cached picture is dropped and Refresh paints at once, so the new page is shown
            // as soon as the call returns. ActivePageIndexChanged is raised inside the slide
            // routine if the page changed.
            this.Refresh();
        }
        /// <summary>
        /// Forces an Page Animation to move to a next page
        /// </summary>
        public void AnimatePageToNext()
        {
            if (ScrollingMode == ScrollModes.LeftAndRight)
            {
                // A one-pixel negative offset chooses the next-page branch.
                this.offset = new Point(-1, 0);
                AnimateLandscapeSlide();
            }
            else
            {
                this.offset = new Point(0, -1);
                AnimatePortraitSlide();
            }
            DisposeBackDrop();
            this.Refresh();
        }
        /// <summary>
        /// Forces an Page Animation to move either to the Left or the Top
        /// </summary>
        /// <param name="e">The Graphics context</param>
        /// <param name="p">The relative coordinates for the mouse event</param>
        /// <param name="direction">-1 slides with AnimateDown; any other value slides with AnimateUp</param>
        /// <param name="ActivePage">The ActivePage Index</param>
        /// <param name="InactivePage">The Inactive Page Index</param>
        private void Slide(Graphics e, Point p, int direction, int ActivePage, int InactivePage)
        {
            // The direction only chooses the routine. Both move two pages together: AnimateDown
            // until the first page is a full width or height past the origin, AnimateUp until the
            // first page reaches the origin.
            if (direction == -1)
            {
                AnimateDown(e, p, ActivePage, InactivePage);
            }
            else
            {
                AnimateUp(e, p, ActivePage, InactivePage);
            }
        }
        /// <summary>
        /// Forces an Page Animation to move to the Top
        /// </summary>
        /// <param name="e">The Graphics context</param>
        /// <param name="p">The relative coordinates for the mouse event</param>
        /// <param name="old">The active page</param>
        /// <param name="activePage">The active page</param>
        private void AnimateDown(Graphics e, Point p, int old, int activePage)
        {
            // speed first holds a start tick and then the time one frame took. step starts at 25
            // scaled pixels and is reset after the first frame.
            int speed = 5;
            int step = (int)(25F * Scale);
            bool first = true;
            #region Animates Down
            if (this.ScrollingMode == ScrollModes.LeftAndRight)
            {
                // Each frame draws the outgoing page at p and the other page one width to its
                // right, then moves p left until it reaches -Width. The last frame drawn is the
                // one before p passes -Width, so the page at rest comes from the repaint after the
                // slide.
                while ((p.X > -this.Width))
                {
                    if (first)
                    {
                        speed = Environment.TickCount;
                    }
                    CreateBackDrop();
                    using (Graphics bufferGr = Graphics.FromImage(backDrop))
                    {
                        DrawBack(bufferGr);
                        DrawAction(bufferGr, p, old);
                        Point secondaryPoint = new Point(p.X + this.Width, p.Y);
                        DrawAction(bufferGr, secondaryPoint, activePage);
                        // The bullets still mark m_ActivePageIndex, which the callers change only
                        // after the slide finishes.
                        DrawPageIndicators(bufferGr);
                    }
                    e.DrawImage(backDrop, 0, 0);
                    // The step is sized from the first frame's time so the rest of the slide takes
                    // about 300 ms. With Width 240, p.X -50 and a 20 ms frame, 300 / 20 is 15 and
                    // the step is 190 / 15 = 12 pixels. A frame slower than 300 ms finishes the
                    // slide in one step, and a step of 0 or less is worked out again on the next
                    // frame.
                    if (first || step <= 0)
                    {
                        speed = Math.Max(Environment.TickCount - speed, 1);
                        if (300 / speed == 0)
                        {
                            step = this.Width + p.X;
                        }
                        else
                        {
                            step = (this.Width + p.X) / (300 / speed);
                        }
                        first = false;
                    }
                    p.X -= step;

                }
            }
            else
            {
                // Vertical version: the outgoing page moves up to -Height while the other page
                // follows one height below it.
                while ((p.Y > -this.Height))
                {
                    if (first)
                    {
                        speed = Environment.TickCount;
                    }
                    CreateBackDrop();
                    using (Graphics bufferGr = Graphics.FromImage(backDrop))
                    {
                        DrawBack(bufferGr);
                        DrawAction(bufferGr, p, old);
                        Point secondaryPoint = new Point(p.X, p.Y + this.Height);
                        DrawAction(bufferGr, secondaryPoint, activePage);
                        DrawPageIndicators(bufferGr);
                    }
                    e.DrawImage(backDrop, 0, 0);
                    // Same timing rule as the horizontal branch, spread over the remaining Height
                    // + p.Y pixels.
                    if (first || step <= 0)
                    {
                        speed = Math.Max(Environment.TickCount - speed, 1);
                        if (300 / speed == 0)
                        {
                            step = this.Height + p.Y;
                        }
                        else
                        {
                            step = (this.Height + p.Y) / (300 / speed);
                        }
                        first = false;
                    }
                    p.Y -= step;
                }
            }
            #endregion
        }

        /// <summary>
        /// Forces an Page Animation to move to the left
        /// </summary>
        /// <param name="e">The Graphics context</param>
        /// <param name="p">The relative coordinates for the mouse event</param>
        /// <param name="old">The active page</param>
        /// <param name="activePage">The active page</param>
        private void AnimateUp(Graphics e, Point p, int old, int activePage)
        {
            // Same frame and timing scheme as AnimateDown, but p moves toward 0. The first page
            // ends at rest and the second page, one width or height further on, leaves the view.
            int speed = 5;
            int step = (int)(25F * Scale);
            bool first = true;
            #region Animates Up
            if (this.ScrollingMode == ScrollModes.LeftAndRight)
            {
                while (p.X < 0)
                {
                    if (first)
                    {
                        speed = Environment.TickCount;
                    }
                    CreateBackDrop();
                    using (Graphics bufferGr = Graphics.FromImage(backDrop))
                    {
                        DrawBack(bufferGr);
                        DrawAction(bufferGr, p, old);
                        Point secondaryPoint = new Point(p.X + this.Width, p.Y);
                        DrawAction(bufferGr, secondaryPoint, activePage);
                        DrawPageIndicators(bufferGr);
                    }
                    e.DrawImage(backDrop, 0, 0);
                    // Steps are sized from the distance left to 0. With p.X -190 and a 20 ms first
                    // frame the step is 190 / 15 = 12 pixels.
                    if (first || step <= 0)
                    {
                        speed = Math.Max(Environment.TickCount - speed, 1);
                        if (300 / speed == 0)
                        {
                            step = -p.X;
                        }
                        else
                        {
                            step = -p.X / (300 / speed);
                        }
                        first = false;
                    }
                    p.X += step;

                }
            }
            else
            {
                while (p.Y < 0)
                {
                    if (first)
                    {
                        speed = Environment.TickCount;
                    }
                    CreateBackDrop();
                    using (Graphics bufferGr = Graphics.FromImage(backDrop))
                    {
                        DrawBack(bufferGr);
                        DrawAction(bufferGr, p, old);
                        Point secondaryPoint = new Point(p.X, p.Y + this.Height);
                        DrawAction(bufferGr, secondaryPoint, activePage);
                        DrawPageIndicators(bufferGr);
                    }
                    e.DrawImage(backDrop, 0, 0);
                    if (first || step <= 0)
                    {
                        // The vertical step is sized from the distance left to 0 in the same way.
                        speed = Math.Max(Environment.TickCount - speed, 1);
                        if (300 / speed == 0)
                        {
                            step = -p.Y;
                        }
                        else
                        {
                            step = -p.Y / (300 / speed);
                        }
                        first = false;
                    }
                    p.Y += step;

                }
            }
            #endregion
            // The drag displacement is cleared once the page has come to rest.
            offset = new Point(0, 0);
        }
        /// <summary>
        /// Draws the backdrop of the iMenu within an animation which is performed on the Control
        /// </summary>
        /// <param name="e">The Graphics context</param>
        /// <param name="p">The relative coordinates for the mouse event</param>
        /// <param name="activePage">The active page</param>
        private void DrawAction(Graphics e, Point p, int activePage)
        {
            // Draws one page's items with the top-left corner at p, without press feedback, for
            // animation frames. An index outside the page range draws nothing, which lets callers
            // pass -1 or Pages.Count when only one page should show.
            int squaredSize;
            int picW, picH;
            SolidBrush drawBrush;
            squaredSize = Dimension.Height * Dimension.Width;
            if (m_Pages.Count < 1)
            {
                return;
            }
            if (activePage < 0 || activePage >= m_Pages.Count)
            {
                return;
            }
            drawBrush = new SolidBrush(this.ForeColor);
            picW = Width / Dimension.Width;
            // Cell height after the text space is removed. With a 320-high control at Scale 1 and
            // 4 rows, that is floor(305 / 4) = 76.
            picH = (int)Math.Floor((Height - (TextHeight * Scale)) / Dimension.Height);
            if (activePage < m_Pages.Count)
            {
                for (int i = 0; i < m_Pages[activePage].Items.Count; i += 1)
                {
                    // Items beyond the number of grid cells are not drawn.
                    if (i >= squaredSize)
                        break;
                    // Rows are spaced by 95% of the height divided by the number of rows. At
                    // 240x320 with a 4x4 grid, cell 5 starts at x 60 and y 76, before p is added.
                    Rectangle r = new Rectangle((i % Dimension.Width) * (Width / Dimension.Width) + p.X, (int)((i / Dimension.Width * (Height - (Height * .05))) / Dimension.Height) + p.Y, picW, picH);
                    if (i < m_Pages[activePage].Items.Count)
                    {
                        int index = m_Pages[activePage].Items[i].ImageIndex;
                        if (m_Pages[activePage].Items[i].iMenuImages != null)
                        {
                            // An image index outside the item's image list draws no picture, but
                            // the text below is still drawn.
                            if (index < m_Pages[activePage].Items[i].iMenuImages.Images.Count && index >= 0)
                            {
                                TImage b = m_Pages[activePage].Items[i].iMenuImages.Images[index];
                                DrawPicture(e, ref r, b, false);
                            }
                        }
                        if (m_Pages[activePage].Items[i].Text != null && m_Pages[activePage].Items[i].Text != string.Empty)
                        {
                            DrawText(e, drawBrush, r, m_Pages[activePage].Items[i].Text);
                        }
                    }
                }
            }
            if (drawBrush != null)
            {
                drawBrush.Dispose();
                drawBrush = null;
            }
        }
        /// <summary>
        /// Draws one image centred in the cell. It uses the native PNG routine when
        /// WinCESettings.UsePngLibrary is set and the file exists beside the assembly, otherwise a
        /// metafile, otherwise a bitmap. Press zoom is applied only on the metafile and bitmap
        /// paths.
        /// </summary>
        private void DrawPicture(Graphics e, ref Rectangle sizing, TImage image, bool zoomHere)
        {
            if (image == null)
            {
                return;
            }
            Color ctransparent = System.Drawing.Color.White; //the transparent background color
            // A runtime bitmap is preferred, and the designer bitmap is used otherwise.
            Bitmap imageToDraw = image.ImageFromBitmap != null ? image.ImageFromBitmap : image.ImageInDesigner;
            Metafile mfToDraw = image.GetImageMetaFile();
            if (WinCESettings.UsePngLibrary && image.ImageFromFile != null && image.ImageFromFile != String.Empty && File.Exists(ApplicationPath + @"\" + image.ImageFromFile))
            {
                string FilePath = ApplicationPath + @"\" + image.ImageFromFile;
                Rectangle destinationRectangle;
                // The PNG is drawn at its own size, so its position is taken from a bitmap's size.
                // A loaded bitmap is used when there is one, otherwise the file is opened only to
                // measure it.
                if (imageToDraw != null)
                {
                    destinationRectangle = CalculateSizeForJustImage(sizing, imageToDraw);
                }
                else
                {
                    using (Bitmap bmp = new Bitmap(FilePath))
                    {
                        destinationRectangle = CalculateSizeForJustImage(sizing, bmp);
                    }
                }
                int x = destinationRectangle.X;
                int y = destinationRectangle.Y;
                // The file name is passed as a BSTR, which is freed once the call returns.
                IntPtr Filename = System.Runtime.InteropServices.Marshal.StringToBSTR(FilePath);
                // The device context must be released before the Graphics is used again.
                IntPtr hdc = e.GetHdc();
                int result = DrawPNG(Filename, hdc, x, y);
                e.ReleaseHdc(hdc);
                System.Runtime.InteropServices.Marshal.FreeBSTR(Filename);
                // A non-zero result shows a message box, once for each image drawn.
                if (result != 0)
                {
                    MessageBox.Show("There is an error in calling the 'DrawPNG' method of 'PNGNative.dll'" +
                    "Error Code : " + result + "\n\nPlease check that the 'PNGNative.dll' file is in the \\Windows folder.", "Less option", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                }
            }
            else
            {
                if (mfToDraw != null)
                {
                    // The metafile is centred at its own size. Width and Height are then increased
                    // by X and Y, so they hold the right and bottom edges. A 32x32 metafile in the
                    // cell (60, 76, 60, 76) becomes X 74, Y 98, Width 106, Height 130.
                    Rectangle destinationRectangle = CalculateSizeForMetafile(sizing, mfToDraw);
                    destinationRectangle.Width += destinationRectangle.X;
                    destinationRectangle.Height += destinationRectangle.Y;
                    // Only the pressed cell gets zoomHere. ZoomIn grows the rectangle and ZoomOut
                    // shrinks it while the finger is down.
                    if (zoomHere)
                    {
                        if (this.m_AnimationTypesOnClick == AnimationTypesOnClick.ZoomIn)
                        {
                            destinationRectangle = ZoomInRoutine(destinationRectangle);
                        }
                        else if (this.m_AnimationTypesOnClick == AnimationTypesOnClick.ZoomOut)
                        {
                            destinationRectangle = ZoomOutRoutine(destinationRectangle);
                        }
                    }
                    mfToDraw.DrawPicture(e, destinationRectangle);
                }
                else
                {
                    if (imageToDraw != null)
                    {
                        Rectangle destinationRectangle = CalculateSizeForJustImage(sizing, imageToDraw);
                        if (zoomHere)
                        {
                            if (this.m_AnimationTypesOnClick == AnimationTypesOnClick.ZoomIn)
                            {
                                destinationRectangle = ZoomInRoutine(destinationRectangle);
                            }
                            else if (this.m_AnimationTypesOnClick == AnimationTypesOnClick.ZoomOut)
                            {
                                destinationRectangle = ZoomOutRoutine(destinationRectangle);
                            }
                        }
                        System.Drawing.Imaging.ImageAttributes imgTransparentAttr = new System.Drawing.Imaging.ImageAttributes();
                        // With a colour key, the colour of the top-left pixel is made transparent
                        // across the whole image.
                        if (image.UseColorKey)
                        {
                            ctransparent = imageToDraw.GetPixel(0, 0);
                            imgTransparentAttr.SetColorKey(ctransparent, ctransparent);
                            e.DrawImage(imageToDraw, destinationRectangle, 0, 0, imageToDraw.Width, imageToDraw.Height, GraphicsUnit.Pixel, imgTransparentAttr);
                        }
                        else
                        {
                            // Without a colour key, the empty attributes draw the image unchanged.
                            e.DrawImage(imageToDraw, destinationRectangle, 0, 0, imageToDraw.Width, imageToDraw.Height, GraphicsUnit.Pixel, imgTransparentAttr);
                        }
                        imgTransparentAttr.Dispose();
                    }
                }
            }
        }
        private void DrawText(Graphics e, SolidBrush drawBrush, Rectangle sizing, string text)
        {
            // The text area is the cell shrunk by the four margins. With 5-pixel margins a 60x76
            // cell gives a 50x66 area.
            Rectangle final = new Rectangle(sizing.X + TextMargins.Left, sizing.Y + TextMargins.Top, sizing.Width - TextMargins.Left - TextMargins.Right, sizing.Height - TextMargins.Bottom - TextMargins.Top);
            if (!final.IsEmpty)
            {
                StringFormat stringFormat = GetTextStringFormat(TextAlignment);
                GraphicsHelper.DrawString(e, this.Font, text, drawBrush, final, stringFormat);
                // Each call makes its own StringFormat and disposes it after drawing.
                stringFormat.Dispose();
            }
        }
        private StringFormat GetTextStringFormat(Alignment a)
        {
            // Starts at Far on both axes, which is right and bottom. Left and Center names replace
            // the horizontal value and Top and Middle names replace the vertical one, so
            // BottomCenter gives Center and Far, and TopRight gives Far and Near.
            StringFormat stringFormat = new StringFormat() { Alignment = StringAlignment.Far };
            if (a == Alignment.BottomLeft || a == Alignment.MiddleLeft || a == Alignment.TopLeft)
            {
                stringFormat.Alignment = StringAlignment.Near;
            }
            if (a == Alignment.BottomCenter || a == Alignment.MiddleCenter || a == Alignment.TopCenter)
            {
                stringFormat.Alignment = StringAlignment.Center;
            }
            stringFormat.LineAlignment = StringAlignment.Far;
            if (a == Alignment.TopLeft || a == Alignment.TopCenter || a == Alignment.TopRight)
            {
                stringFormat.LineAlignment = StringAlignment.Near;
            }
            if (a == Alignment.MiddleLeft || a == Alignment.MiddleCenter || a == Alignment.MiddleRight)
            {
                stringFormat.LineAlignment = StringAlignment.Center;
            }
            return stringFormat;
        }
        private void DrawBack(Graphics e)
        {
            // Background only, with no items: the background image, the parent's picture under a
            // transparent container, or a plain BackColor fill. The slide frames use it before
            // drawing their two pages.
            CreateBackDrop();
            using (Graphics bufferGr = Graphics.FromImage(backDrop))
            {
                if (BackgroundImage != null)
                {
                    bufferGr.Clear(this.BackColor);
                    bufferGr.DrawImage(BackgroundImage, 0, 0);
                }
                else
                {
                    // The container type is looked up by name. When it can't be found, or the
                    // parent isn't one, the area is filled with BackColor.
                    Type t = Type.GetType("EvreRex.Library.TransparentContainer");
                    if (t == null || this.Parent == null || !t.IsInstanceOfType(this.Parent))
                    {
                        bufferGr.Clear(this.BackColor);
                    }
                    else
                    {
                        DrawTransparentBackdrop(bufferGr, t);
                    }
                }
            }
            e.DrawImage(backDrop, 0, 0);
        }
        private void DrawBase(Graphics e, Point p)
        {
            // Main composition: background, active page, the neighbouring page while the drag
            // offset is not zero, and bullets, all drawn into backDrop and then copied to the
            // target at 0,0.
            CreateBackDrop();
            using (Graphics bufferGr = Graphics.FromImage(backDrop))
            {
                if (BackgroundImage != null)
                {
                    bufferGr.Clear(this.BackColor);
                    bufferGr.DrawImage(BackgroundImage, 0, 0);
                }
                else
                {
                    Type t = Type.GetType("EvreRex.Library.TransparentContainer");
                    if (t == null || this.Parent == null || !t.IsInstanceOfType(this.Parent))
                    {
                        bufferGr.Clear(this.BackColor);
                    }
                    else
                    {
                        DrawTransparentBackdrop(bufferGr, t);
                    }
                }
                DrawBasic(bufferGr, p);
            }
            e.DrawImage(backDrop, 0, 0);
        }
        private void DrawTransparentBackdrop(Graphics e, Type t)
        {
            // Reads the parent's BackGroundImage through reflection and copies the part that lies
            // under this control. At location (10, 40) with size 240x200, the source area runs
            // from (10, 40) to (250, 240). A parent without an image gives a BackColor fill. A
            // type without the property throws.
            PropertyInfo imageProperty = t.GetProperty(@"BackGroundImage");
            if (imageProperty != null)
            {
                Bitmap parentImage = (Bitmap)imageProperty.GetValue(this.Parent, null);
                if (parentImage == null)
                {
                    e.Clear(this.BackColor);
                    return;
                }
                Rectangle targetRectangle = new Rectangle(0, 0, this.Width, this.Height);
                Rectangle sourceRectangle = targetRectangle;
                sourceRectangle.X = this.Location.X;
                sourceRectangle.Y = this.Location.Y;
                e.DrawImage(parentImage, targetRectangle, sourceRectangle, GraphicsUnit.Pixel);
            }
            else
            {
                throw new MissingMethodException("Please make sure that the Method 'BackGroundImage' exist in the Parent object");
            }
        }
        private void DrawBasic(Graphics e, Point p)
        {
            #region Drawing
            int squaredSize;
            //draw items in the window in the corresponding positions
            int picW, picH;
            SolidBrush drawBrush;
            squaredSize = Dimension.Height * Dimension.Width;
            //if no grid anywhere, return
            if (m_Pages.Count < 1)
            {
                return;
            }
            //if somebody calls the paint method with a bad active Page index, return
            //otherwise we might cause an illegal operation
            if (m_ActivePageIndex >= m_Pages.Count)
            {
                return;
            }
            //define a brush to use to paint the text with
            drawBrush = new SolidBrush(this.ForeColor);
            //calculate the piture width and height
            picW = Width / Dimension.Width;
            // TextHeight is already scaled and is multiplied by Scale again here. At Scale 2 and
            // 640 pixels high with 4 rows, the cell height is floor((640 - 60) / 4) = 145.
            picH = (int)Math.Floor((Height - (TextHeight * Scale)) / Dimension.Height);
            //draw the pictures on bufferGr
            if (m_ActivePageIndex < m_Pages.Count)
            {
                // Items beyond the number of grid cells stay hidden.
                for (int i = 0; i < m_Pages[ActivePageIndex].Items.Count; i += 1)
                {
                    if (i >= squaredSize)
                        break;
                    // Rows are spaced by 95% of the height over the number of rows. At 240x320 and
                    // Scale 1 this gives rows at 0, 76, 152 and 228, the same as the hit grid from
                    // GetGridSize.
                    Rectangle r = new Rectangle((i % Dimension.Width) * (Width / Dimension.Width) + p.X, (int)((i / Dimension.Width * (Height - (Height * .05))) / Dimension.Height) + p.Y, picW, picH);
                    if (i < m_Pages[m_ActivePageIndex].Items.Count)
                    {
                        int index = m_Pages[m_ActivePageIndex].Items[i].ImageIndex;
                        int indexPressed = m_Pages[m_ActivePageIndex].Items[i].ImageIndexPressed;
                        if (m_Pages[m_ActivePageIndex].Items[i].iMenuImages != null)
                        {
                            TImage image = null;
                            if (index < m_Pages[m_ActivePageIndex].Items[i].iMenuImages.Images.Count && index >= 0)
                            {
                                // Only the pressed cell, and only while zoom is set, gets the zoom
                                // feedback.
                                bool zoomHere = m_PressedItemIndex == i && zoom;
                                // With UsePressedImage and a valid pressed-image index, the
                                // pressed image replaces the normal one and zooming is turned off
                                // for that cell. An invalid pressed index falls back to the normal
                                // image.
                                if (m_PressedItemIndex == i && m_AnimationTypesOnClick == AnimationTypesOnClick.UsePressedImage && zoom && indexPressed < m_Pages[m_ActivePageIndex].Items[i].iMenuImages.Images.Count && indexPressed > -1)
                                {
                                    image = m_Pages[m_ActivePageIndex].Items[i].iMenuImages.Images[indexPressed];
                                    zoomHere = false;
                                }
                                else
                                {
                                    image = m_Pages[m_ActivePageIndex].Items[i].iMenuImages.Images[index];
                                }
                                DrawPicture(e, ref r, image, zoomHere);
                            }
                        }
                        if (m_Pages[m_ActivePageIndex].Items[i].Text != null && m_Pages[m_ActivePageIndex].Items[i].Text != string.Empty)
                        {
                            DrawText(e, drawBrush, r, m_Pages[m_ActivePageIndex].Items[i].Text);
                        }
                    }
                }
            }
            // While a drag or slide leaves an offset, the page on the side the user is pulling
            // into view is drawn next to the active page.
            if (!p.Equals(new Point(0, 0)))
            {
                DrawPage(e, p);
            }
            if (drawBrush != null)
            {
                drawBrush.Dispose();
                drawBrush = null;
            }
            // Drawn last so the bullets sit on top of the items.
            DrawPageIndicators(e);
            #endregion
        }
        private Rectangle ZoomOutRoutine(Rectangle t)
        {
            // Shrinks the rectangle by 2 scaled pixels on each side, so 32x32 becomes 28x28 at
            // Scale 1.
            int zoomStep = -(int)(2F * Scale);
            t.Inflate(zoomStep, zoomStep);
            return t;
        }
        private Rectangle ZoomInRoutine(Rectangle t)
        {
            // Grows the rectangle by 4 scaled pixels on each side, so 32x32 becomes 40x40 at Scale
            // 1.
            t.Inflate((int)(4F * Scale), (int)(4F * Scale));
            return t;
        }
        private Rectangle CalculateSizeForJustImage(Rectangle sizing, Bitmap image)
        {
            // Centres the image at its own size with no scaling. A 48x48 image in the cell (60,
            // 76, 60, 76) lands at (66, 90). An image larger than the cell gets a smaller X or Y
            // and spills past the cell.
            return new Rectangle()
                    {
                        X = ((sizing.Width - image.Width) / 2) + sizing.X,
                        Y = ((sizing.Height - image.Height) / 2) + sizing.Y,
                        Width = image.Width,
                        Height = image.Height
                    };
        }
        private Rectangle CalculateSizeForMetafile(Rectangle sizing, Metafile image)
        {
            // Centres the metafile at the size reported by image.Size(), in the same way as
            // CalculateSizeForJustImage.
            Rectangle r = new Rectangle();
            r.X = ((sizing.Width - image.Size().Width) / 2) + sizing.X;
            r.Y = ((sizing.Height - image.Size().Height) / 2) + sizing.Y;
            r.Width = image.Size().Width;
            r.Height = image.Size().Height;
            return r;
        }
        private void DrawPage(Graphics e, Point p)
        {
            // Picks the page that comes into view: dragging right or down shows the previous page,
            // and dragging left or up shows the next one. It wraps at both ends, so with 3 pages
            // and page 0 active, a right drag shows page 2.
            int neighbour = m_ActivePageIndex;
            int squaredSize = Dimension.Height * Dimension.Width;
            SolidBrush drawBrush = new SolidBrush(this.ForeColor);
            #region resolveProperIndex
            if (this.ScrollingMode == ScrollModes.LeftAndRight)
            {
                if (p.X > 0)
                {
                    if (m_ActivePageIndex > 0)
                    {
                        neighbour--;
                    }
                    else if (m_ActivePageIndex == 0)
                    {
                        neighbour = Pages.Count - 1;
                    }
                }
                else if (p.X < 0)
                {
                    if (m_ActivePageIndex < Pages.Count - 1)
                    {
                        neighbour++;
                    }
                    else if (m_ActivePageIndex == Pages.Count - 1)
                    {
                        neighbour = 0;
                    }
                }
            }
            else
            {
                if (p.Y > 0)
                {
                    if (m_ActivePageIndex > 0)
                    {
                        neighbour--;
                    }
                    else if (m_ActivePageIndex == 0)
                    {
                        neighbour = Pages.Count - 1;
                    }
                }
                else if (p.Y < 0)
                {
                    if (m_ActivePageIndex < Pages.Count - 1)
                    {
                        neighbour++;
                    }
                    else if (m_ActivePageIndex == Pages.Count - 1)
                    {
                        neighbour = 0;
                    }
                }
            }
            #endregion
            #region Drawing
            if (this.ScrollingMode == ScrollModes.LeftAndRight)
            {
                if (neighbour < Pages.Count)
                {
                    for (int i = 0; i < Pages[neighbour].Items.Count; i += 1)
                    {
                        if (i >= squaredSize || i >= Pages[neighbour].Items.Count)
                            break;
                        Rectangle r;
                        // The neighbour sits one width to the right of the drag position for a
                        // left drag, and one width to the left for a right drag.
                        if (p.X < 0)
                            r = new Rectangle((i % Dimension.Width) * (Width / Dimension.Width) + p.X + Width, (i / Dimension.Width) * (int)Math.Floor((Height - (TextHeight * Scale)) / Dimension.Height) + p.Y, Width / Dimension.Width, (int)Math.Floor((Height - (TextHeight * Scale)) / Dimension.Height));
                        else
                            r = new Rectangle((i % Dimension.Width) * (Width / Dimension.Width) + p.X - Width, (i / Dimension.Width) * (int)Math.Floor((Height - (TextHeight * Scale)) / Dimension.Height) + p.Y, Width / Dimension.Width, (int)Math.Floor((Height - (TextHeight * Scale)) / Dimension.Height));

                        int index = m_Pages[neighbour].Items[i].ImageIndex;
                        if (m_Pages[neighbour].Items[i].iMenuImages != null)
                        {
                            // The item's image index is used here without a range check before the
                            // list is read.
                            TImage image = m_Pages[neighbour].Items[i].iMenuImages.Images[index];
                            if (image != null)
                            {
                                DrawPicture(e, ref r, image, false);
                            }
                        }
                        if (m_Pages[neighbour].Items[i].Text != null && m_Pages[neighbour].Items[i].Text != string.Empty)
                        {
                            DrawText(e, drawBrush, r, m_Pages[neighbour].Items[i].Text);
                        }
                    }
                }
            }
            else
            {
                if (neighbour < Pages.Count)
                {
                    for (int i = 0; i < Pages[neighbour].Items.Count; i += 1)
                    {
                        if (i >= squaredSize || i >= Pages[neighbour].Items.Count)
                            break;
                        Rectangle r;
                        // The neighbour sits one height below for an upward drag and one height
                        // above for a downward drag. Here the text space is 15 * Scale.
                        if (p.Y < 0)
                            r = new Rectangle((i % Dimension.Width) * (Width / Dimension.Width) + p.X, (int)((i / Dimension.Width * (Height - (15 * Scale))) / Dimension.Height) + p.Y + Height, Width / Dimension.Width, (int)Math.Floor((Height - (15 * Scale)) / Dimension.Height));
                        else
                            r = new Rectangle((i % Dimension.Width) * (Width / Dimension.Width) + p.X, (int)((i / Dimension.Width * (Height - (15 * Scale))) / Dimension.Height) + p.Y - Height, Width / Dimension.Width, (int)Math.Floor((Height - (15 * Scale)) / Dimension.Height));

                        int index = m_Pages[neighbour].Items[i].ImageIndex;
                        if (m_Pages[neighbour].Items[i].iMenuImages != null)
                        {
                            TImage image = m_Pages[neighbour].Items[i].iMenuImages.Images[index];
                            if (image != null)
                            {
                                DrawPicture(e, ref r, image, false);
                            }
                        }
                        if (m_Pages[neighbour].Items[i].Text != null && m_Pages[neighbour].Items[i].Text != string.Empty)
                        {
                            DrawText(e, drawBrush, r, m_Pages[neighbour].Items[i].Text);
                        }
                    }
                }
            }
            if (drawBrush != null)
            {
                drawBrush.Dispose();
                drawBrush = null;
            }
            #endregion
        }
        private void DrawPageIndicators(Graphics e)
        {
            // The bullets are centred as a row. With 3 pages at Scale 1 the row is 3 * 8 + 2 * 5 =
            // 34 wide, so on a 240-wide control the bullets start at x 103, 116 and 129.
            int spacing = 5;
            int totalWidth = (Pages.Count * BulletSize) + ((Pages.Count - 1) * spacing);
            Point point = new Point(((Width - totalWidth) / 2), BulletPosition);
            Rectangle r = new Rectangle(point.X, point.Y, BulletSize, BulletSize);

            Pen borderPen = new Pen(BulletColorBorder);
            SolidBrush selectedBrush = new SolidBrush(BulletColorSelected);
            SolidBrush unSelectedBrush = new SolidBrush(BulletColorUnselected);
            for (int i = 0; i < Pages.Count; i++)
            {
                r.X = point.X;
                // Each bullet is outlined in the border colour and then filled. On Windows CE the
                // fill is inset by one pixel on each side and the rectangle is restored for the
                // next bullet.
                e.DrawEllipse(borderPen, r);
                if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    r.Inflate(-1, -1);
                }
                // The fill marks m_ActivePageIndex, so during a slide the old page stays marked
                // until the index changes.
                if (i == m_ActivePageIndex)
                {
                    e.FillEllipse(selectedBrush, r);
                }
                else
                {
                    e.FillEllipse(unSelectedBrush, r);
                }
                if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    r.Inflate(1, 1);
                }
                point.X = point.X + BulletSize + spacing;
            }
            if (borderPen != null)
            {
                borderPen.Dispose();
                borderPen = null;
            }
            if (selectedBrush != null)
            {
                selectedBrush.Dispose();
                selectedBrush = null;
            }
            if (unSelectedBrush != null)
            {
                unSelectedBrush.Dispose();
                unSelectedBrush = null;
            }
        }
        private float Scale
        {
            get
            {
                // Vertical DPI divided by 96. AutoScaleMode.Dpi makes CurrentAutoScaleDimensions
                // report the display DPI, so 96 DPI gives 1 and 192 DPI gives 2.
                return this.CurrentAutoScaleDimensions.Height / 96;
            }
        }
        private SizeF DPIScale
        {
            get
            {
                // Separate horizontal and vertical DPI factors, passed to Margins.SetDpiScale.
                return new SizeF(this.CurrentAutoScaleDimensions.Width / 96, this.CurrentAutoScaleDimensions.Height / 96);
            }
        }
        private void GetGridSize()
        {
            // Builds one hit rectangle per grid cell, including cells with no item. At 240x320 and
            // Scale 1 with a 4x4 grid, cells are 60x76 and rows start at 0, 76, 152 and 228. A
            // press at (130, 100) falls in cell 6, column 2 and row 1.
            int squaredSize = Dimension.Width * Dimension.Height;
            ItemSize.Clear();
            for (int i = 0; i < squaredSize; i += 1)
            {
                Rectangle r = new Rectangle((i % Dimension.Width) * (Width / Dimension.Width), (int)((i / Dimension.Width * (Height - (TextHeight * Scale))) / Dimension.Height), Width / Dimension.Width, (int)Math.Floor((Height - (TextHeight * Scale)) / Dimension.Height));
                ItemSize.Add(r);
            }
        }
        private void InitializeControl()
        {
            // These defaults match the Reset and ShouldSerialize methods.
            m_ActivePageIndex = 0;
            m_BulletColorSelected = Color.White;
            m_BulletColorUnselected = Color.Black;
            m_BulletColorBorder = Color.White;
            m_Dimension = new Size(4, 4);
            m_ScrollingMode = ScrollModes.LeftAndRight;
            // The hit grid is built for the starting size, so taps work before any resize.
            GetGridSize();
            // This Graphics is made once and kept for direct drawing during drags, slides and the
            // zoom-out. It is disposed with the control.
            g = this.CreateGraphics();
            // The DPI scale is handed to Margins before the Margins object below is created.
            Margins.SetDpiScale(this.DPIScale);
            this.m_TextMargins = new Margins(0, 0, 0, 0);
            // Goes through the property setter, which also drops the cached picture and
            // invalidates when the value changes.
            TextAlignment = m_DefaultTextAlignment;
        }
        /// <summary>
        /// Determines whether the ShouldSerializeBackgroundImage Property needs serialization
        /// </summary>
        /// <returns>Returns true which means that serialization is needed otherwise false</returns>
        protected bool ShouldSerializeBackgroundImage()
        {
            // Only a set image is written by the designer.
            return BackgroundImage != null;
        }
        /// <summary>
        /// Resets the BackgroundImage and disposes it
        /// </summary>
        public void ResetBackgroundImage()
        {
            // The stored bitmap is disposed, so the caller who passed it in must not use it
            // afterward.
            if (m_BackgroundImage != null)
            {
                m_BackgroundImage.Dispose();
                m_BackgroundImage = null;
                DisposeBackDrop();
                Invalidate();
            }
        }

        /// <summary>
        /// Determines whether the ShouldSerializeTextMargins Property needs serialization
        /// </summary>
        /// <returns>Returns true which means that serialization is needed otherwise false</returns>
        protected bool ShouldSerializeTextMargins()
        {
            // The margins are written by the designer only when at least one side is not zero.
            if (TextMargins.Top == 0 && TextMargins.Bottom == 0 && TextMargins.Left == 0 && TextMargins.Right == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Resets the TextMargins back to zero
        /// </summary>
        public void ResetTextMargins()
        {
            // The current Margins object is zeroed in place rather than replaced, so the
            // subscription made in the constructor or the setter stays attached.
            TextMargins.Bottom = 0;
            TextMargins.Top = 0;
            TextMargins.Left = 0;
            TextMargins.Right = 0;
            DisposeBackDrop();
            Invalidate();
        }
        private String ApplicationPath
        {
            get
            {
                // Directory of the executing assembly's CodeBase, where DrawPicture looks for PNG
                // files.
                Assembly asm = Assembly.GetExecutingAssembly();
                return System.IO.Path.GetDirectoryName(asm.GetName().CodeBase);
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only for explicit disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The cached backdrop bitmap and the drawing Graphics are freed on dispose.
                DisposeBackDrop();
                // The Graphics made by InitializeControl is released here.
                g.Dispose();
            }
            // The base class releases the control's own resources last.
            base.Dispose(disposing);
        }
        /// <summary>
        /// Dpi scaling makes CurrentAutoScaleDimensions report the display DPI, which Scale and
        /// DPIScale read.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
    }
}
