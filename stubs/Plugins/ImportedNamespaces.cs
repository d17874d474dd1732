// Stand-in for the namespaces of outside SDKs and of the maker's library that the scripts import
// but take nothing from (Parse, ParseRestKit, soomla, p31 DataContracts, HOTween, SimpleLib and
// four Common.* namespaces). Each holds one empty internal type so that its using line compiles.
namespace Parse
{
	internal static class NamespacePlaceholder { }
}

namespace ParseRestKit
{
	internal static class NamespacePlaceholder { }
}

namespace soomla
{
	internal static class NamespacePlaceholder { }
}

namespace p31.DataContracts
{
	internal static class NamespacePlaceholder { }
}

namespace Holoville.HOTween
{
	internal static class NamespacePlaceholder { }
}

namespace SimpleLib
{
	internal static class NamespacePlaceholder { }
}

namespace Common.Helpers
{
	internal static class NamespacePlaceholder { }
}

namespace Common.Other
{
	internal static class NamespacePlaceholder { }
}

namespace Common.GameAppUpdate
{
	internal static class NamespacePlaceholder { }
}

namespace Common.ABTests
{
	internal static class NamespacePlaceholder { }
}
