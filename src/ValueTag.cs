/*
 * Adornment tag that reserves space after its position equal to the payload's width minus its
 * whitespace width, clamped at zero: a width of 40 with 10 of whitespace reserves 30.
 */
using System;
using Microsoft.VisualStudio.Text;

namespace IxreLix
{
    public class ValueTag : Microsoft.VisualStudio.Text.Tagging.SpaceNegotiatingAdornmentTag
    {
        public ValueTag(ValueTagPayload payload)
            : base(Math.Max(0, payload._width - payload._whitespace_width),  0, 0, 0, 0, PositionAffinity.Successor, payload, ValueTagger._dummy_ui)
        {       }
    }
}
