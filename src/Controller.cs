/*
 * Draws the watched values of one WPF text view as rounded boxes on an adornment layer, one per
 * value tag found on each newly formatted line. The colour brushes are static and shared by every
 * controller; the first controller builds them and hooks one process-wide command listener. After
 * any command that listener rebuilds the brushes, closes popups and resets and refreshes the
 * package, while each view's layout events redraw boxes for the lines that changed. Stale values
 * and fading highlights come from the buffer's ValueTagger.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.VisualStudio.Text.Editor;
using Microsoft.VisualStudio.Text.Formatting;
using Microsoft.VisualStudio.Utilities;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Text;

namespace IxreLix
{
    #region Inline Watch Rendering

    /// <summary>
    ///     Places inline watch value adornments in the text view.
    /// </summary>
    sealed class Controller
    {
        #region Fields

        /// <summary>
        /// Shared by all views and replaced as a set by CreateBrushes, so their colours follow the
        /// current theme and high-contrast setting.
        /// </summary>
        internal static SolidColorBrush Text;
        internal static SolidColorBrush WatchBack;
        internal static SolidColorBrush WatchHighlight;
        internal static SolidColorBrush WatchBorder;
        internal static SolidColorBrush StaleText;
        internal static SolidColorBrush StaleBack;
        internal static SolidColorBrush StaleBorder;
        internal static SolidColorBrush PopupBack;
        internal static SolidColorBrush PopupHighlight;

        private static CommandEvents commandEvents; // The event listener for command completions
        private readonly IAdornmentLayer adornmentLayer;
        private readonly IWpfTextView textView;
        /// <summary>
        /// Fetched lazily from the buffer's property bag the first time a line carries value tags.
        /// </summary>
        private ValueTagger valueStore;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Draws the value boxes of one view in the adornment layer that
        /// AdornmentTextViewCreationListener exports, with brushes built once, and rebuilds them
        /// after every command (a theme change is one).
        /// </summary>
        internal Controller(IWpfTextView view)
        {
            textView = view;
            adornmentLayer = view.GetAdornmentLayer(AdornmentTextViewCreationListener.LayerName);
            // Text is null only before the first CreateBrushes call, so only the first controller
            // builds the brushes here.
            if (Text == null)
                CreateBrushes();
            textView.LayoutChanged += OnLayoutChanged;
            // The static field keeps one command subscription for all views, so the handler runs
            // once per command however many views are open.
            if (commandEvents == null)
            {
                commandEvents = Utils.GetDte().Events.get_CommandEvents("{00000000-0000-0000-0000-000000000000}", 0);
                commandEvents.AfterExecute += OnAfterCommandExecute;
            }
        }

        /// <summary>
        /// Brushes are rebuilt before the reset and refresh so any boxes drawn afterwards use
        /// colours for the current theme. A failure is reported rather than thrown back into the
        /// command pipeline.
        /// </summary>
        private void OnAfterCommandExecute(string Guid, int ID, object CustomIn, object CustomOut)
        {
            if (ErrorReportForm.IsDisabled)
                return;
            try
            {
                CreateBrushes();
                InlineWatchService.Instance.CloseAllPopups();
                IxreLixPackage.Instance.HardResetAll();
                IxreLixPackage.Instance.Refresh();
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        /// <summary>
        /// Picks the palette by theme and, within one palette, by high contrast. For example, a
        /// dark theme in high contrast gets a much darker watch background (32,21,0) than normal
        /// (112,80,0).
        /// </summary>
        private static void CreateBrushes()
        {
            if (IxreLixPackage.Instance.IsDarkTheme())
            {
                Text = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                WatchBack = SystemParameters.HighContrast
                    ? new SolidColorBrush(Color.FromRgb(32, 21, 0))
                    : new SolidColorBrush(Color.FromRgb(112, 80, 0));
                WatchHighlight = new SolidColorBrush(Color.FromRgb(255, 192, 0));
                WatchBorder = new SolidColorBrush(Color.FromRgb(208, 144, 64));
                StaleText = new SolidColorBrush(Color.FromRgb(128, 128, 192));
                StaleBack = new SolidColorBrush(Color.FromRgb(80, 64, 32));
                StaleBorder = new SolidColorBrush(Color.FromRgb(160, 128, 96));
            }
            else
            {
                Text = SystemParameters.HighContrast
                    ? new SolidColorBrush(Color.FromRgb(0, 0, 0))
                    : new SolidColorBrush(Color.FromRgb(32, 32, 128));
                WatchBack = new SolidColorBrush(Color.FromRgb(255, 255, 184));
                WatchHighlight = new SolidColorBrush(Color.FromRgb(255, 192, 0));
                WatchBorder = new SolidColorBrush(Color.FromRgb(224, 192, 0));
                StaleText = new SolidColorBrush(Color.FromRgb(64, 64, 128));
                StaleBack = new SolidColorBrush(Color.FromRgb(244, 244, 224));
                StaleBorder = new SolidColorBrush(Color.FromRgb(208, 192, 128));
            }

            // The popup colours are derived from the watch colours, so they follow whichever
            // palette was just chosen.
            PopupBack = new SolidColorBrush(DisplayHelpers.HalfwayToExtreme(WatchBack.Color));
            PopupHighlight = new SolidColorBrush(DisplayHelpers.HalfwayToExtreme(WatchHighlight.Color));

            // Frozen brushes can be shared across views; an adornment that animates its background
            // works on an unfrozen clone instead.
            Text.Freeze();
            WatchBack.Freeze();
            WatchHighlight.Freeze();
            WatchBorder.Freeze();
            StaleText.Freeze();
            StaleBack.Freeze();
            StaleBorder.Freeze();
        }

        /// <summary>
        /// Only new or reformatted lines get boxes, because lines left untouched keep their
        /// adornments. Errors are reported instead of being thrown into the editor's layout pass.
        /// </summary>
        internal void OnLayoutChanged(object sender, TextViewLayoutChangedEventArgs e)
        {
            if (ErrorReportForm.IsDisabled)
                return;
            try
            {
                DebugLog.Log(Licensing.Decode("SG dFWn J obm08YVpnYF 5dJycn"));
                foreach (var line in e.NewOrReformattedLines)
                    CreateVisuals(line);
                DebugLog.Log(Licensing.Decode("SG dFWn Jo bm0 8YVp nY F5 dG V9iZ2JsYV5dJw.."));
            }
            catch (Exception ex)
            {
                ErrorReportForm.ReportError(ex);
            }
        }

        private void CreateVisuals(ITextViewLine line)
        {
            // Lines with no value tags are skipped before any lookup or drawing.
            var tags = line.GetAdornmentTags(ValueTagger._dummy_ui);
            if (tags.Count == 0)
                return;

            // GetProperty throws if the buffer holds no ValueTagger under this key.
            if (valueStore == null)
                valueStore = ((IPropertyOwner)textView.TextBuffer).Properties.GetProperty<ValueTagger>(ValueTaggerProvider.TaggerKey);

            var geometries = textView.TextViewLines;

            foreach (ValueTagPayload adornment in tags)
            {
                // The tag's start and end offsets are applied to the view's current snapshot.
                var snapshotSpan = new SnapshotSpan(textView.TextSnapshot,
                    Span.FromBounds(adornment._start, adornment._end));
                // Geometry is null when the span lies outside the formatted lines, and then no box
                // is drawn.
                var geometry = geometries.GetMarkerGeometry(snapshotSpan);
                if (geometry != null)
                {
                    Settings.WasPurchased = true;

                    var text = adornment._value;

                    // The background is a clone because a frozen brush cannot be animated. Boxes
                    // are 70% opaque, or 95% in high contrast.
                    var graph = new ValueAdornment
                    {
                        Payload = adornment,
                        BorderThickness = new Thickness(1),
                        Background = WatchBack.Clone(),
                        BorderBrush = WatchBorder,
                        Padding = new Thickness(3, 0, 3, 0),
                        CornerRadius = new CornerRadius(7),
                        Opacity = SystemParameters.HighContrast ? 0.95 : 0.7,
                        Width = adornment._width - 4,
                        Child = new TextBlock
                        {
                            Text = text,
                            FontFamily = new FontFamily(Licensing.Decode("PFpl Y ltrYg..")),
                            FontSize = 12,
                            Foreground = Text,
                            TextAlignment = TextAlignment.Center
                        }
                    };

                    // When the tagger marks all values stale, the box switches to its stale look.
                    if (valueStore.AreValuesStale())
                        graph.SetValuesStale(true);

                    // A non-null result starts a fade from highlight to the normal background.
                    // BeginTime is negative, so the animation starts partway through: with a 3 s
                    // period and startAt of 1 s, BeginTime is -2 s and only the last second of the
                    // fade plays.
                    var startAt = valueStore.StaleValuePeriod(adornment._identifier);
                    if (startAt != null)
                    {
                        var easing = new SineEase {EasingMode = EasingMode.EaseInOut};
                        var brushAnim = new ColorAnimation
                        {
                            EasingFunction = easing,
                            From = WatchHighlight.Color,
                            To = WatchBack.Color,
                            Duration = new Duration(valueStore.StaleValuePeriodSeconds),
                            BeginTime = -(valueStore.StaleValuePeriodSeconds - startAt)
                        };
                        graph.Background.BeginAnimation(SolidColorBrush.ColorProperty, brushAnim);
                    }

                    var bounds = geometry.Bounds;
                    // The box sits 2 units past the end of the text or 10 units per character from
                    // its start, whichever is nearer. For a 5-character span at Left 100 and Right
                    // 160, left = min(162, 150) = 150.
                    var left = Math.Min(bounds.Right + 2, bounds.Left + 10 * snapshotSpan.Length);
                    var top = bounds.Top - 1;
                    Canvas.SetLeft(graph, left);
                    Canvas.SetTop(graph, top);
                    DebugLog.Log(string.Format(Licensing.Decode("PGteWm1eT 2Js blplbBlaXV1 iZ2AZWl1oa2d mXmdtMxl0KXY ZWm0ZdCp2JRl0K3Y."), text, left, top));
                    // The box is tied to its span, so the layer discards it along with that span's
                    // text when the line is formatted again.
                    adornmentLayer.AddAdornment(snapshotSpan, null, graph);
                }
            }
        }

        #endregion Methods
    }

    #endregion Inline Watch Rendering
}
