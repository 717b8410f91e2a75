/*
 * Turns a text-bearing Border into an interactive value bubble. Mouse events are passed to
 * InlineWatchService, a double-click opens QuickWatch, and SetValuesStale switches its colours.
 * Every mouse handler returns at once while ErrorReportForm.IsDisabled is set, and it passes any
 * exception to ErrorReportForm.ReportError instead of throwing it. Two fields link the handlers.
 * _mouseEnterPosition is set on enter and cleared on leave, and it gates the move and release
 * handlers. _isLeftButtonDown is set on press and cleared on release, so a release counts only
 * after a press on this element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IxreLix
{
    /// <summary>
    /// A Border whose Child must be a TextBlock, because SetValuesStale casts it. Payload must be set
    /// before any double-click.
    /// </summary>
    class ValueAdornment : Border
    {
        public ValueTagPayload Payload;

        /// <summary>
        /// Holds the last state SetValuesStale applied. It starts false, so a first call with false
        /// changes no brush.
        /// </summary>
        private bool _isStale;
        /// <summary>
        /// Set by every press and cleared by every release. A release without a press on this
        /// element first does not highlight the bubble.
        /// </summary>
        private bool _isLeftButtonDown;
        /// <summary>
        /// Null while the pointer is outside the element. It holds the point where the pointer
        /// entered, relative to this element.
        /// </summary>
        private Point? _mouseEnterPosition;

        public ValueAdornment() {
            MouseEnter += OnMouseEnter;
            MouseLeave += OnMouseLeave;
            MouseMove += OnMouseMove;
            MouseLeftButtonDown += OnMouseLeftButtonDown;
            MouseLeftButtonUp += OnMouseLeftButtonUp;
        }

        void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (ErrorReportForm.IsDisabled)
                return;

            try {
                // A release counts as a click only if both the press and the pointer's entry
                // happened on this element. The true argument then goes to OnBubbleHighlighted.
                if (_isLeftButtonDown && _mouseEnterPosition != null)
                    InlineWatchService.Instance.OnBubbleHighlighted(this, true);
                _isLeftButtonDown = false;
            } catch (Exception exception) {
                ErrorReportForm.ReportError(exception);
            }
        }

        void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (ErrorReportForm.IsDisabled)
                return;

            try {
                _isLeftButtonDown = true;
                // ClickCount is 2 on the second press of a double-click. QuickWatch then opens on
                // Payload._identifier.
                if (e.ClickCount == 2)
                    Utils.GetDte().ExecuteCommand("Debug.QuickWatch", Payload._identifier);
            } catch (Exception exception) {
                ErrorReportForm.ReportError(exception);
            }
        }

        void OnMouseEnter(object sender, MouseEventArgs e) {
            if (ErrorReportForm.IsDisabled)
                return;

            try {
                _mouseEnterPosition = e.GetPosition(this);
            } catch (Exception exception) {
                ErrorReportForm.ReportError(exception);
            }
        }

        void OnMouseMove(object sender, MouseEventArgs e) {
            if (ErrorReportForm.IsDisabled)
                return;

            try {
                // Motion is handled only while Settings.HoverPopups is set and after the pointer has
                // entered this element.
                if (Settings.HoverPopups && _mouseEnterPosition != null) {
                    // Both points are relative to this element, so a move is compared with the
                    // point where the pointer entered.
                    var position = e.GetPosition(this);
                    if (position != _mouseEnterPosition) // !NOTE! We check for this as MouseMove events are fired when tooltips pop up.
                        InlineWatchService.Instance.OnBubbleHighlighted(this, false);
                }
            } catch (Exception exception) {
                ErrorReportForm.ReportError(exception);
            }
        }

        void OnMouseLeave(object sender, MouseEventArgs e) {
            if (ErrorReportForm.IsDisabled)
                return;

            try {
                // Clearing the entry point here makes move and release events skip highlighting
                // until the next enter.
                _mouseEnterPosition = null;
                InlineWatchService.Instance.OnBubbleLeft(this);
            } catch (Exception exception) {
                ErrorReportForm.ReportError(exception);
            }
        }

        internal void SetValuesStale(bool isStale) {
            // Repeated calls with the current state do nothing, so the brushes and the TextBlock
            // are touched only when the state flips.
            if (isStale != _isStale) {
                Background = (isStale) ? Controller.StaleBack : Controller.WatchBack;
                BorderBrush = (isStale) ? Controller.StaleBorder : Controller.WatchBorder;
                ((TextBlock)Child).Foreground = (isStale) ? Controller.StaleText : Controller.Text;
                _isStale = isStale;
            }
        }
    }
}
