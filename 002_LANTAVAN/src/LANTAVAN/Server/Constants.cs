/*
 * Holds the starting values for a new profile's currency, owned and equipped hammer, and gift and
 * quest tiers, all stored as ObscuredInt.
 */
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

namespace LANTAVAN.Server
{
	public class Constants
	{
		public static readonly ObscuredInt INITIAL_CURRENCY = 0;
		public static readonly List<ObscuredInt> INITIAL_HAMMERS = new List<ObscuredInt> { 0 };
		public static readonly ObscuredInt INITIAL_HAMMER = 0;
		public static readonly ObscuredInt INITIAL_GIFT_TIER = 0;
		public static readonly ObscuredInt INITIAL_QUEST_TIER = 0;
	}
}
