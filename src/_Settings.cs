/*
 * Plain data for stored settings: _Settings keeps feature flags, width and decimal limits (20 and
 * 4 by default), upgrade markers and lists of string lists for substitutions, accessors and
 * formats. Each PinnedPopup gives a scope, an identifier and a position and size.
 */
using System.Collections.Generic;
using Microsoft.VisualStudio.Shell;
using System.Xml.Serialization;

namespace IxreLix
{
	public class PinnedPopup
	{
		public string scope;
		public string identifier;
		public bool isUserEntered;
		public int x;
		public int y;
		public int width;
		public int height;
	}

	public class _Settings
	{
		public string key = "";
		public bool isEnabled = false;
		public bool showRawPointers = false;
		public bool isFirstRun = true;
		public bool done086Upgrade = false;
		public bool done095Upgrade = false;
		public bool limitDecimals = false;
		public int maxWidth = 20;
		public int limitDecimalsTo = 4;
		public bool hoverPopups = true;
		public List<List<string>> substitutions = new List<List<string>>();
		public List<List<string>> accessors = new List<List<string>>();
		public List<List<string>> formats = new List<List<string>>();
		public List<PinnedPopup> pinnedPopups = new List<PinnedPopup>();
	}
}
