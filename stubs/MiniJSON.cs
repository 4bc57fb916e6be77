// Stand-in for the MiniJSON library: the namespace only (PremiumShopController imports it and calls
// nothing).
namespace MiniJSON {}
