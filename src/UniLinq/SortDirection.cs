/*
 * Internal enum listing two sort directions: ascending first, then descending.
 */
namespace UniLinq
{
	enum SortDirection
	{
		Ascending,
		Descending,
	}
}
