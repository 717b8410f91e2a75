using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace IxreLix
{
    /// <summary>
    /// Manages tooltip popup boxes.
    /// </summary>
    internal class InlineWatchService
    {
        #region Private Classes
        /// <summary>
        /// Popup window showing the value of an inline watch, which can be
        ///  dragged, pinned and closed.
        /// </summary>
        internal class PopupWindow : Window
        {
            /// <summary>
            /// Set only through SetPinned, which also manages the recycle slot and stored settings.
            /// </summary>
            public bool Pinned = false;
            private bool isStale = false;
            public string Identifier;
            public TextBlock Title;
            public Button PinButton;
            public TextBox Contents;

            /// <summary>
            /// </summary>
            public PopupWindow()
            {
                var foreground = IxreLixPackage.Instance.IsDarkTheme() ? new SolidColorBrush(Colors.Black) : Controller.Text;
                var border = new Border
                {
                    BorderBrush = Controller.WatchBorder,
                    BorderThickness = new Thickness(1),
                    Background = Controller.PopupBack,
                    CornerRadius = new CornerRadius(3)
                };

                Title = new TextBlock
                {
                    Padding = new Thickness(5, 3, 5, 3),
                    Foreground = foreground,
                    Background = Controller.PopupHighlight,
                    FontFamily = new System.Windows.Media.FontFamily(Licensing.Decode("PFplYlt r Yg..")),
                    FontSize = 14,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                };
                Title.MouseDown += titleBlock_MouseDown;
                DockPanel.SetDock(Title, Dock.Left);

                // put pin inside toolbar to (re)use border spacing and pressed
                //  states
                var toolBarTray = new ToolBarTray
                {
                    Margin = new Thickness(0),
                    Background = Controller.PopupHighlight,
                };
                var toolbar = new ToolBar
                {
                    Padding = new Thickness(0),
                    BorderThickness = new Thickness(0),
                    Margin = new Thickness(),
                    Background = Controller.PopupHighlight,
                };
                toolbar.Loaded += toolbar_Loaded;
                ToolBar.SetOverflowMode(toolbar, OverflowMode.Never);
                ToolBarTray.SetIsLocked(toolbar, true);
                DockPanel.SetDock(toolBarTray, Dock.Right);
                DockPanel.SetDock(toolbar, Dock.Right);
                toolBarTray.ToolBars.Add(toolbar);

                // "pinned" option
                PinButton = new Button
                {
                    // a TextBlock is used so that colors can be toggled
                    Content = new TextBlock
                    {
                        Text = "📌",
                        Foreground = foreground,
                        Background = Controller.PopupHighlight,
                        Padding = new Thickness(2, 0, 2, 0),
                        FontFamily = new System.Windows.Media.FontFamily(Licensing.Decode("PFplYltrYg..")),
                        FontSize = 14,
                    },
                    Background = Controller.PopupHighlight,
                    BorderThickness = new Thickness(0),
                    Focusable = false,
                };
                PinButton.Click += PinButton_Click;
                toolbar.Items.Add(PinButton);

                // "remove" option
                var removeButton = new Button
                {
                    Content = new TextBlock
                    {
                        Text = Licensing.Decode("UQ.."),
                        Foreground = foreground,
                        Background = Controller.PopupHighlight,
                        Padding = new Thickness(4, 0, 4, 0),
                        FontFamily = new System.Windows.Media.FontFamily(Licensing.Decode("PFplYlt rYg..")),
                        FontWeight = FontWeights.Bold,
                        FontSize = 14,
                    },
                    Background = Controller.PopupHighlight,
                    BorderThickness = new Thickness(0),
                    Focusable = false,
                };
                removeButton.Click += RemoveButton_Click;
                toolbar.Items.Add(removeButton);

                Contents = new TextBox
                {
                    IsReadOnly = true,
                    IsReadOnlyCaretVisible = true,
                    Focusable = true,
                    IsEnabled = true,
                    TextWrapping = TextWrapping.Wrap,
                    Padding = new Thickness(5, 3, 5, 3),
                    FontFamily = new System.Windows.Media.FontFamily(Licensing.Decode("PF p l Y ltrYg..")),
                    FontSize = 14,
                    Foreground = Controller.Text,
                    Background = Controller.PopupBack.Clone(),
                    BorderThickness = new Thickness(0),
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,

                    // scale to 80% of screen height, overflow will be shown in a scroll viewer
                    MaxHeight = SystemParameters.VirtualScreenHeight * 8 / 10,
                };

                var titleBar = new DockPanel
                {
                    Background = Controller.PopupHighlight,
                };
                var topBar = new DockPanel();

                DockPanel.SetDock(titleBar, Dock.Top);
                DockPanel.SetDock(Contents, Dock.Bottom);
                titleBar.Children.Add(toolBarTray);
                titleBar.Children.Add(Title);
                topBar.Children.Add(titleBar);
                topBar.Children.Add(Contents);
                border.Child = topBar;

                this.Content = border;
            }

            private void toolbar_Loaded(object sender, RoutedEventArgs e)
            {
                if (ErrorReportForm.IsDisabled) return;

                try
                {
                    var toolBar = sender as ToolBar;
                    var overflowGrip = toolBar.Template.FindName(Licensing.Decode("SG 9ea19l aHBAa2Jd"), toolBar) as FrameworkElement;
                    if (overflowGrip != null) overflowGrip.Visibility = Visibility.Collapsed;

                    var mainPanelBorder = toolBar.Template.FindName(Licensing.Decode("RlpiZ0laZ15lO2hrXV5r"), toolBar) as FrameworkElement;
                    if (mainPanelBorder != null) mainPanelBorder.Margin = new Thickness();
                }
                catch (Exception ex)
                {
                    ErrorReportForm.ReportError(ex);
                }
            }

            internal void SetStale(bool isStale)
            {
                // Brushes are changed only when the state changes, which avoids restarting brush
                // assignments on every update.
                if (isStale != this.isStale)
                {
                    Contents.Background = (isStale ? Controller.StaleBack : Controller.PopupBack).Clone();
                    Contents.Foreground = isStale ? Controller.StaleText : Controller.Text;
                    this.isStale = isStale;
                }
            }

            /// <summary>
            /// Allow window to be dragged.
            /// </summary>
            private void titleBlock_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
            {
                if (ErrorReportForm.IsDisabled) return;

                try
                {
                    if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
                    {
                        // DragMove blocks until the mouse button is released, so the lowered
                        // opacity lasts for the whole drag.
                        this.Opacity = 0.6;
                        this.DragMove();
                        this.Opacity = 1;

                        // Dragging always pins the popup and stores its new position.
                        Instance.SetPinned(this, true, true);
                    }
                }
                catch (Exception ex)
                {
                    ErrorReportForm.ReportError(ex);
                }
            }

            private void RemoveButton_Click(object sender, RoutedEventArgs e)
            {
                if (ErrorReportForm.IsDisabled) return;

                try
                {
                    // The window is closed first and the stored pin is removed after, so a closed
                    // pinned popup is not restored in this scope.
                    Instance.ClosePopup(this);
                    Instance.RemovePinnedSetting(this);
                }
                catch (Exception ex)
                {
                    ErrorReportForm.ReportError(ex);
                }
            }

            private void PinButton_Click(object sender, RoutedEventArgs e)
            {
                if (ErrorReportForm.IsDisabled) return;

                try
                {
                    Instance.SetPinned(this, !this.Pinned, true);
                }
                catch (Exception ex)
                {
                    ErrorReportForm.ReportError(ex);
                }
            }
        }

        /// <summary>
        /// Represents whether values for a popup need to be scaled according to
        ///  the DPI setting.
        /// </summary>
        private enum PopupDpi
        {
            NeedsDPIAdustment = 0,
            AlreadyDPIAdjusted = 1,
        }
        #endregion

        /// <summary>
        /// Read once, at type initialization, from the main window. It assumes that window already
        /// has a presentation source, and a later DPI change is not picked up. Only M11 (horizontal
        /// scale) is used, for both axes.
        /// </summary>
        private static Matrix transformToDevice = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;

        /// <summary>
        /// Singleton ensures single-threaded instantiation.
        /// </summary>
        private static readonly Lazy<InlineWatchService> instance = new Lazy<InlineWatchService>(() => new InlineWatchService());
        public static InlineWatchService Instance
        {
            get { return instance.Value; }
        }


        /// <summary>
        /// Scope key (file name and scope) under which pinned popups
        ///  are stored.
        /// </summary>
        private string pinScope = "";

        /// <summary>
        /// Identifier of currently displayed temporary popup.
        /// </summary>
        private string currentIdentifier;

        /// <summary>
        /// Representation of value and type of bubble for currently displayed
        ///  temporary popup.
        /// </summary>
        private Operation currentValue = new Operation("", "", "");

        /// <summary>
        /// Rectangle of mouseover bubble for currently displayed temporary 
        ///  popup.
        /// </summary>
        private Rect currentBubbleRect;

        /// <summary>
        /// Format arguments: {0} is the value (used for both decimal and hex), {1} is the octal
        /// string, and {2} is the binary string. The octal prefix is a literal 0 placed before the
        /// digits.
        /// </summary>
        private const string intFormatString = "\n\nDecimal:\t{0:d}\nHex:\t0x{0:x}\nOctal:\t0{1}\nBinary:\t{2}";

        /// <summary>Currently-displayed popups.</summary>
        private List<PopupWindow> popups = new List<PopupWindow>();
        
        /// <summary>Unpinned popup that can be recycled.</summary>
        private PopupWindow recyclablePopup;

        /// <summary>
        /// Last time the mouse started hovering over a bubble.
        /// </summary>
        private DateTime lastHoverTime;

        /// <summary>
        /// Timer that checks if popup window should be displayed.
        /// </summary>
        private DispatcherTimer showTimer;

        /// <summary>
        /// Timer that checks if mouse is still hovering over popup window.
        /// </summary>
        private DispatcherTimer closeTimer;

        /// <summary>
        /// private constructor for singleton pattern.
        /// </summary>
        private InlineWatchService() {
            showTimer = new DispatcherTimer();
            showTimer.Interval = TimeSpan.FromMilliseconds(100);
            showTimer.Tick += new EventHandler(showTimer_Tick);

            closeTimer = new DispatcherTimer();
            closeTimer.Interval = TimeSpan.FromMilliseconds(250);
            closeTimer.Tick += new EventHandler(closeTimer_Tick);
        }

        /// <summary>
        /// Forces popups to close.
        /// </summary>
        internal void CloseAllPopups()
        {
            foreach (PopupWindow it in popups.ToArray())
                this.ClosePopup(it);
        }




        #region Handling Displaying of Temporary popup

        /// <summary>
        /// Main entrypoint to handle temporary popup (non-pinned ones).
        ///
        /// Invoked when a bubble has been highlighted via mouse move.
        /// </summary>
        internal void OnBubbleHighlighted(IxreLix.ValueAdornment bubble, bool bypass_timer)
        {
            // While a recyclable (unpinned, shown) popup exists, new hover requests are ignored,
            // so at most one temporary popup is on screen. That popup has to be closed by
            // closeTimer, or pinned, before another bubble can show its value. A bubble with no
            // presentation source can't be mapped to screen points, so it is skipped too.
            if (recyclablePopup != null || PresentationSource.FromVisual(bubble) == null)
                return;

            this.currentIdentifier = bubble.Payload._identifier;
            // currentValue is one shared object that is overwritten on each hover. Its fields are
            // copied at the time of the hover, not bound to the bubble.
            this.currentValue.value = bubble.Payload._value;
            this.currentValue.FullValue = bubble.Payload._fullValue;
            this.currentValue.type = bubble.Payload._type;

            // The rect is in device pixels, because PointToScreen returns physical coordinates.
            // closeTimer compares it against Cursor.Position, which is also in device pixels.
            Point location = bubble.PointToScreen(new Point(0, 0));
            Point bottomRight = bubble.PointToScreen(new Point(bubble.ActualWidth, bubble.ActualHeight));
            this.currentBubbleRect = new Rect(location, bottomRight);

            if (bypass_timer)
            {
                // bypass timer by just setting the last mouseover time of the
                //  bubble to be a second ago, and run manually
                this.lastHoverTime = DateTime.Now.AddSeconds(-1);
                this.ShowTemporaryPopup();
            }
            else
            {
                this.lastHoverTime = DateTime.Now;
                showTimer.Start();
            }
        }

        /// <summary>
        /// Stop timer to display small inline popup.
        /// </summary>
        /// <param name="bubble"></param>
        internal void OnBubbleLeft(IxreLix.ValueAdornment bubble)
        {
            showTimer.Stop();
        }

        /// <summary>
        /// Checks to see if the window should be shown if mouse is hovering over
        ///  an inline watch long enough.
        /// </summary>
        private void showTimer_Tick(object sender, EventArgs e)
        {
            if (ErrorReportForm.IsDisabled) return;

            try
            {
                ShowTemporaryPopup();
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        /// <summary>
        /// </summary>
        private void ShowTemporaryPopup()
        {
            // Shows only after 0.3 s of hover: the timer ticks every 100 ms, so the popup appears
            // on the first tick at or after that point. The bypass path sets the hover time one
            // second back so that this check passes right away.
            if (lastHoverTime.AddSeconds(.3) <= DateTime.Now)
            {
                if (recyclablePopup == null)
                {
                    recyclablePopup = this.CreatePopup();
                    popups.Add(recyclablePopup);
                }

                // These coordinates are in device pixels. UpdateContents divides them by the DPI
                // scale because NeedsDPIAdustment is passed. For example, at 150% scaling (M11 =
                // 1.5), Left 1500 becomes 1000 in WPF units.
                recyclablePopup.Left = currentBubbleRect.Right + 5;
                recyclablePopup.Top = currentBubbleRect.Top - 5;
                recyclablePopup.Identifier = this.currentIdentifier;
                recyclablePopup.Title.Text = this.currentIdentifier;
                UpdateContents(recyclablePopup, this.currentValue, PopupDpi.NeedsDPIAdustment);

                recyclablePopup.Visibility = Visibility.Visible;

                // start checking whether the mouse has moved away from the popup
                closeTimer.Start();
                // Run with updateSettings false, so showing a temporary popup never writes to or
                // removes from the stored pins. Because the popup is unpinned, this also keeps it
                // as recyclablePopup.
                this.SetPinned(recyclablePopup, false, false);

                // Stop only after showing; until then each tick checks the hover time again.
                showTimer.Stop();
            }
        }

        /// <summary>
        /// Create temporary window to store popup tooltip information.
        /// </summary>
        private PopupWindow CreatePopup()
        {
            PopupWindow popup = new PopupWindow
            {
                Width = 250,
                Height = 200,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.CanResizeWithGrip,
                ShowInTaskbar = false,
                ShowActivated = false,
                SizeToContent = SizeToContent.Height,
                Owner = DisplayHelpers.PopupOwner(),
                AllowsTransparency = true,
                Background = new SolidColorBrush(Colors.Transparent),
            };
            popup.LocationChanged += new EventHandler(this.popup_LocationChanged);
            popup.SizeChanged += new SizeChangedEventHandler(this.popup_SizeChanged);

            return popup;
        }

        private void popup_LocationChanged(object sender, EventArgs e)
        {
            if (ErrorReportForm.IsDisabled) return;

            try
            {
                this.UpdatePinnedPosition(sender as PopupWindow);
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        private void popup_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ErrorReportForm.IsDisabled) return;

            try
            {
                this.UpdatePinnedPosition(sender as PopupWindow);
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        private void UpdatePinnedPosition(PopupWindow popup)
        {
            if (popup.Pinned && !string.IsNullOrEmpty(this.pinScope))
            {
                Settings.Load();

                // Only pins already stored for this scope are updated; moving a popup never
                // creates a stored pin.
                if (Settings.PinnedPopups.ContainsKey(this.pinScope) && Settings.PinnedPopups[this.pinScope].ContainsKey(popup.Identifier))
                {
                    var pinnedPopup = Settings.PinnedPopups[this.pinScope][popup.Identifier];
                    CopyPosition(popup, pinnedPopup);

                    Settings.Save();
                }
            }
        }
        #endregion

        /// <summary>
        /// Called when a popup is pinned (detached) or unpinned.
        ///
        /// Pinned popup is detached from mouseover bubble and stays in place at
        ///  the location where it was pinned.
        ///
        /// Adds the pin to the stored settings, or removes it when unpinned.
        /// </summary>
        /// <param name="popup"></param>
        /// <param name="pinned"></param>
        private void SetPinned(PopupWindow popup, bool pinned, bool updateSettings)
        {
            // The flag is set first, so the Pinned checks below and UpdatePinnedPosition see the
            // new state.
            popup.Pinned = pinned;

            (popup.PinButton.Content as TextBlock).Background = pinned ? Controller.PopupBack : Controller.PopupHighlight;
            (popup.PinButton.Content as TextBlock).Foreground = pinned ? Controller.Text : new SolidColorBrush(Color.FromRgb(0, 0, 0));
            // Pinned popups keep the size the user gave them; unpinned popups grow and shrink with
            // their content height.
            popup.SizeToContent = pinned ? SizeToContent.Manual : SizeToContent.Height;

            // mark as in-use, cannot be recycled
            if (popup.Pinned)
            {
                // A pinned popup must not be reused for the next hover, so it gives up the recycle
                // slot. The next hover then creates a fresh window.
                if (popup == recyclablePopup)
                    recyclablePopup = null;

                // store popup as pinned if necessary
                if (updateSettings && !string.IsNullOrEmpty(this.pinScope))
                {
                    PinnedPopup pinnedPopup = new PinnedPopup();
                    pinnedPopup.scope = this.pinScope;
                    pinnedPopup.identifier = popup.Identifier;
                    CopyPosition(popup, pinnedPopup);

                    Settings.Load();
                    // The identifier is the key within each scope, so pinning the same identifier
                    // again in the same scope replaces the earlier position.
                    Settings.PinnedPopups.GetOrAdd(this.pinScope, Settings.CreatePinnedPopupMap)[popup.Identifier] = pinnedPopup;

                    Settings.Save();
                }
            }

            // mark as no longer in use, can be recycled
            if (!popup.Pinned)
            {
                // An unpinned popup takes the recycle slot only when the slot is empty. If another
                // temporary popup already holds it, this one stays open but is never reused;
                // closeTimer can still close it.
                if (recyclablePopup == null)
                    recyclablePopup = popup;

                if (updateSettings)
                    this.RemovePinnedSetting(popup);
            }
        }

        /// <summary>
        /// Update pinned popup information from popup position.
        /// </summary>
        private static void CopyPosition(PopupWindow popup, PinnedPopup pinnedPopup)
        {
            // Position and size are cut to whole units when stored, so a restored pin may be off
            // by less than one unit.
            pinnedPopup.x = (int)popup.Left;
            pinnedPopup.y = (int)popup.Top;
            pinnedPopup.width = (int)popup.ActualWidth;
            pinnedPopup.height = (int)popup.ActualHeight;
        }

        /// <summary>
        /// Remove pinned popup from pinned popups memory and from settings.
        /// </summary>
        private void RemovePinnedSetting(PopupWindow popup)
        {
            Settings.Load();

            if (!string.IsNullOrEmpty(this.pinScope) && Settings.PinnedPopups.ContainsKey(this.pinScope))
            {
                Settings.PinnedPopups[this.pinScope].Remove(popup.Identifier);
                Settings.Save();
            }
        }

        /// <summary>
        /// Update popup contents and, for unpinned popups, size and position.
        /// </summary>
        private void UpdateContents(PopupWindow popup, Operation valueAndType, PopupDpi popupDPI)
        {
            string value = valueAndType.FullValue;
            
            try
            {
                string type = valueAndType.type;
                // The type string is cleaned only to decide whether it is a pointer. The
                // comparisons further down use the trimmed type, not cleanType.
                var cleanType = type.Replace(Licensing.Decode("GQ.."), "");
                var internalValue = valueAndType.FullValue;
                var probablyHasPointer = cleanType.EndsWith(Licensing.Decode("Iw.."))
                    && !cleanType.EndsWith(Licensing.Decode("I yM."))
                    && cleanType != Licensing.Decode("XGFaayM.");

                var pointer = "";
                if (probablyHasPointer)
                {
                    // For a pointer type, the trailing '*' and spaces are removed so that the
                    // pointed-to integer type matches one of the branches below. The leading
                    // address captured by the regex is also cut off the value.
                    type = type.Trim('*', ' ');

                    var m = ObjectEvaluator.AddressRegex.Match(internalValue);
                    if (m.Success)
                    {
                        pointer = m.Groups[1].Value;
                        internalValue = internalValue.Substring(pointer.Length).Trim();
                    }

                    if (valueAndType.value.StartsWith(Licensing.Decode("dA..")) && valueAndType.value.EndsWith(Licensing.Decode("dg..")))
                        internalValue = internalValue.TrimStart('{', ' ').TrimEnd('}', ' ');
                }


                if (type == Licensing.Decode("bGFoa20.") || type == Licensing.Decode("bGFo a20Z Ymdt"))
                {
                    // convert hexadecimal to decimal format hexadecimal is in 
                    // form '0x0ab'
                    short int16val;

                    // Hex input: the two-character prefix is skipped and a separator substring is
                    // removed before parsing in base 16. Any other input is parsed as decimal. A
                    // value out of range throws OverflowException, which the FormatException
                    // handler does not catch.
                    if (internalValue.StartsWith(Licensing.Decode("KXE.")))
                        int16val = Convert.ToInt16(internalValue.Substring(2).Replace(Licensing.Decode("WQ.."), ""), 16);
                    else
                        int16val = short.Parse(internalValue);

                    value += string.Format(
                        Licensing.Decode("A wM9Xl xiZlplMwJ0 K TNddgN BXn EzAi l xdCkzcXYDSF xtWmUzAi l 0KnYD O2JnWmtyMwJ0K3Y."),
                        int16val, Convert.ToString(int16val, 8), DisplayHelpers.GroupBinaryDigits(Convert.ToString(int16val, 2)));
                }
                else if (type == Licensing.Decode("Ymdt"))
                {
                    // convert hexadecimal to decimal format hexadecimal is in 
                    // form '0x0ab'
                    int int32val;

                    if (internalValue.StartsWith(Licensing.Decode("KXE.")))
                        int32val = Convert.ToInt32(internalValue.Substring(2).Replace(Licensing.Decode("WQ.."), ""), 16);
                    else
                        int32val = int.Parse(internalValue);

                    value += string.Format(
                        Licensing.Decode("AwM9XlxiZlplMwJ0KTN d dgNB XnE zAilxdCkz cXYDSFxtWmUz Ail 0K nYDO2JnWmtyMwJ0K3Y."),
                        int32val, Convert.ToString(int32val, 8), DisplayHelpers.GroupBinaryDigits(Convert.ToString(int32val, 2)));
                }
                else if (type == Licensing.Decode("ZWhn YA..") || type == Licensing.Decode("ZWh nYBli Z20.") ||
                         type == Licensing.Decode("ZWhnYBllaGdg") || type == Licensing.Decode("ZW hnY Bl laGdg GWJnbRk.") ||
                         type == Licensing.Decode("WFhiZ20vLQ.."))
                {
                    // convert hexadecimal to decimal format hexadecimal is in 
                    // form '0x0ab'
                    long int64val;

                    if (internalValue.StartsWith(Licensing.Decode("KXE.")))
                        int64val = Convert.ToInt64(internalValue.Substring(2).Replace(Licensing.Decode("WQ.."), ""), 16);
                    else
                        int64val = long.Parse(internalValue);

                    value += string.Format(
                        Licensing.Decode("Aw M9XlxiZlplMwJ0KTNdd gN BXnEzAilxdCkzc X YDSFx t WmUz A il 0KnYDO2JnWmtyMwJ0K3Y."),
                        int64val, Convert.ToString(int64val, 8), DisplayHelpers.GroupBinaryDigits(Convert.ToString(int64val, 2)));
                }
                else if (type == Licensing.Decode("bmdsY mBnXl0Z b GFoa20.") || type == Licensing.Decode("bmds YmBnXl0ZbGFoa20ZYmdt"))
                {
                    // convert hexadecimal to decimal format hexadecimal is in 
                    // form '0x0ab'
                    ushort int16val;

                    if (internalValue.StartsWith(Licensing.Decode("KXE.")))
                        int16val = Convert.ToUInt16(internalValue.Substring(2).Replace(Licensing.Decode("WQ.."), ""), 16);
                    else
                        int16val = ushort.Parse(internalValue);

                    // Unsigned values are cast to the signed type of the same width because
                    // Convert.ToString with a base has no unsigned overloads. The bit pattern
                    // stays the same, so the octal and binary output is unchanged. For example,
                    // ushort 65535 becomes short -1, which gives binary 1111111111111111.
                    value += string.Format(
                        Licensing.Decode("AwM9X lxiZ lpl MwJ0KT NddgNBXnE zA ilx dCkzcX YDS FxtWmUzAi l0 KnYDO2JnWmtyMwJ0K3Y."),
                        int16val, Convert.ToString((short)int16val, 8), DisplayHelpers.GroupBinaryDigits(Convert.ToString((short)int16val, 2)));
                }
                else if (type == Licensing.Decode("bmdsYmBnXl0Z Ymdt"))
                {
                    // convert hexadecimal to decimal format hexadecimal is in 
                    // form '0x0ab'
                    uint int32val;

                    if (internalValue.StartsWith(Licensing.Decode("KXE.")))
                        int32val = Convert.ToUInt32(internalValue.Substring(2).Replace(Licensing.Decode("WQ.."), ""), 16);
                    else
                        int32val = uint.Parse(internalValue);

                    value += string.Format(
                        Licensing.Decode("AwM9XlxiZlplMwJ0KTNddgN B X nEz Ai lxd Ck zcXYDSF xtW mUzAil0Kn YDO2JnWmtyMwJ0K3Y."),
                        int32val, Convert.ToString((int)int32val, 8), DisplayHelpers.GroupBinaryDigits(Convert.ToString((int)int32val, 2)));
                }
                else if (type == Licensing.Decode("bmds Ym B nXl0ZZW hnYA..") || type == Licensing.Decode("bm dsYmBnXl 0Z ZWh nY BliZ20.") ||
                         type == Licensing.Decode("b m dsYmBnXl0ZW FhiZ20vLQ.."))
                {
                    // convert hexadecimal to decimal format hexadecimal is in 
                    // form '0x0ab'
                    ulong int64val;

                    if (internalValue.StartsWith(Licensing.Decode("KXE.")))
                        int64val = Convert.ToUInt64(internalValue.Substring(2).Replace(Licensing.Decode("WQ.."), ""), 16);
                    else
                        int64val = ulong.Parse(internalValue);

                    value += string.Format(
                        Licensing.Decode("AwM9XlxiZlplMwJ0 KTNddgN BXnEzA ilx dCkzcXYDSFxtWmU z Ail0KnYDO2JnWmtyMwJ0K3Y."),
                        int64val, Convert.ToString((long)int64val, 8), DisplayHelpers.GroupBinaryDigits(Convert.ToString((long)int64val, 2)));
                }
            }
            catch (FormatException)	//catch if failed to convert
            {
            }

            // If parsing failed, value is still the raw full value, without any extra number
            // bases.
            popup.Contents.Text = value;

            if (!popup.Pinned)
            {
                // Long values (more than 200 characters) get a wider window before the height is
                // measured.
                if (valueAndType.FullValue.Length > 200)
                    popup.Width = 400;

                // set maximum width/height of tooltip before scrollbar appears
                double maximumWidth = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth;
                double maximumHeight = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight;

                // measure text ratio against container width
                popup.UpdateLayout();
                // Measuring with the current width gives the wrapped text height, which is used
                // below to keep the popup's bottom on screen.
                popup.Contents.Measure(new Size(popup.Width, double.MaxValue));
                Size actualSize = popup.Contents.DesiredSize;

                // screen coordinates need to be scaled down to the DPI setting
                if (popupDPI == PopupDpi.NeedsDPIAdustment)
                {
                    popup.Left /= transformToDevice.M11;
                    popup.Top /= transformToDevice.M11;
                }

                // Clamps to the right and bottom edges of the virtual screen, with margins of 5
                // and 75. There is no clamp for the left or top edges.
                popup.Left = Math.Min(popup.Left, maximumWidth - popup.Width - 5);
                popup.Top = Math.Min(popup.Top, maximumHeight - actualSize.Height - 75);
            }
        }
        
        /// <summary>
        /// Checks to see if the window should be closed.
        /// </summary>
        private void closeTimer_Tick(object sender, EventArgs e)
        {
            if (ErrorReportForm.IsDisabled) return;
            
            try
            {
                foreach (PopupWindow popup in this.popups.ToArray())
                {
                    if (!popup.Pinned)
                    {
                        // skip windows that don't have a presentation source
                        if (PresentationSource.FromVisual(popup) == null)
                            continue;

                        Point location = popup.PointToScreen(new Point(0, 0));
                        // popup.Width and Height are WPF units, while PointToScreen gives device
                        // pixels. The rect is then compared with the cursor position in pixels.
                        Point bottomRight = popup.PointToScreen(new Point(popup.Width, popup.Height));
                        Rect popupRect = new Rect(location, bottomRight);

                        // screen position of the mouse
                        System.Drawing.Point mouseLocation = System.Windows.Forms.Cursor.Position;

                        // 1. close if mouse is 50 pixels away from popup
                        // 2. and more than 25 pixels away from the originating bubble
                        if (DisplayHelpers.DistanceOutside(popupRect, new Point(mouseLocation.X, mouseLocation.Y)) > 50 &&
                            DisplayHelpers.DistanceOutside(currentBubbleRect, new Point(mouseLocation.X, mouseLocation.Y)) > 25)
                            this.ClosePopup(popup);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        /// <summary>
        /// Removes popup from window list.
        /// </summary>
        private void ClosePopup(PopupWindow popup)
        {
            popup.Close();
            // ClosePopup also frees the recycle slot. Only after that can the next hover show a
            // popup again.
            popups.Remove(popup);

            if (popup == recyclablePopup)
                recyclablePopup = null;
        }

        /// <summary>
        /// Represents stale state in popup colors.
        /// </summary>
        /// <param name="isStale"></param>
        internal void SetValuesStale(bool isStale)
        {
            foreach (PopupWindow popup in this.popups)
                popup.SetStale(isStale);
        }

        /// <summary>
        /// Removes all popups, e.g. when the debug session ends.
        /// </summary>
        internal void CleanupWatchItems()
        {
            foreach (var popup in this.popups.ToArray())
                this.ClosePopup(popup);
        }

        /// <summary>
        /// Updates open popups with new values and reopens pinned popups
        ///  based on settings.
        /// </summary>
        internal void SendPackets(Dictionary<string, Operation> values)
        {
            Dictionary<string, bool> done = new Dictionary<string, bool>();

            // update popups that are open, closing those whose values are no longer around
            foreach (PopupWindow popup in this.popups.ToArray())
            {
                Operation valueAndType;
                // Popups whose identifier is missing from values are left open and unchanged. An
                // empty value means the variable is gone, and the popup is closed.
                if (values.TryGetValue(popup.Identifier, out valueAndType))
                {
                    // close value windows for permanently gone variable inlines
                    if (valueAndType.value == "")
                        this.ClosePopup(popup);
                    else
                    {
                        done[popup.Identifier] = true;
                        // AlreadyDPIAdjusted: these positions are already in WPF units, so they
                        // are not divided again.
                        this.UpdateContents(popup, valueAndType, PopupDpi.AlreadyDPIAdjusted);

                        // flash the contents to show that the value was updated
                        var animationFunction = new SineEase();
                        animationFunction.EasingMode = EasingMode.EaseInOut;
                        ColorAnimation animation = new ColorAnimation();
                        animation.EasingFunction = animationFunction;
                        animation.From = Controller.WatchHighlight.Color;
                        animation.To = Controller.PopupBack.Color;
                        animation.Duration = TimeSpan.FromSeconds(.4);
                        animation.BeginTime = -TimeSpan.FromSeconds(0);
                        // This animates the popup's own Background brush. It was given a clone in
                        // the constructor so that the shared PopupBack brush is not animated.
                        popup.Contents.Background.BeginAnimation(SolidColorBrush.ColorProperty, animation);
                    }
                }
            }

            // create new popups for pinned values that are now shown
            Dictionary<string, PinnedPopup> pinnedPopups;
            if (!string.IsNullOrEmpty(pinScope) && Settings.PinnedPopups.TryGetValue(pinScope, out pinnedPopups))
            {
                foreach (var identifierAndPinned in pinnedPopups)
                {
                    var _identifier = identifierAndPinned.Key;

                    Operation valueAndType;
                    // done prevents a second window for a pin that is already open. Pins with no
                    // value or an empty value are not reopened.
                    if (!done.ContainsKey(_identifier) && values.TryGetValue(_identifier, out valueAndType) && valueAndType.value != "")
                    {
                        var pinnedPopup = identifierAndPinned.Value;
                        var popup = CreatePopup();
                        popup.Left = pinnedPopup.x;
                        popup.Top = pinnedPopup.y;
                        popup.Width = pinnedPopup.width;
                        popup.Height = pinnedPopup.height;
                        popup.Identifier = pinnedPopup.identifier;
                        popup.Title.Text = pinnedPopup.identifier;

                        // Run with updateSettings false, since the pin is restored from settings
                        // and does not need to be stored again.
                        this.SetPinned(popup, true, false);

                        UpdateContents(popup, valueAndType, PopupDpi.AlreadyDPIAdjusted);
                        popup.Visibility = Visibility.Visible;

                        popups.Add(popup);
                    }
                }
            }
        }

        /// <summary>
        /// Updates popup with current scope.
        /// </summary>
        internal void SetCurrentMethod(string sourcePathname, string scopeName)
        {
            if (string.IsNullOrEmpty(scopeName))
                pinScope = "";
            else
                pinScope = System.IO.Path.GetFileName(sourcePathname) + Licensing.Decode("KA..") + scopeName;
        }
    }
}
