/*
 * UniLinq's Enumerable, IGrouping, ILookup and IOrderedEnumerable are System.Linq's own: UniLinq is a
 * copy of System.Linq, and only its Lookup and sorting classes are kept here. This one line makes
 * System.Linq visible to every file, so the UniLinq classes implement System.Linq's interfaces and
 * files that import only UniLinq get Count, Last and the rest from System.Linq.Enumerable.
 */
global using System.Linq;
