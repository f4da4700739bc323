/*
 * Result of a Steam call, holding only a settable validity flag.
 */
namespace LORDELOR.managers.steam {
	public interface ISteamCallResult {

		bool IsValid { get; set; }

	}
}
