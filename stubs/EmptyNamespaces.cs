// Stand-ins for namespaces that the scripts name in using lines and use nothing from.
namespace UnityEngine.UI
{
}

namespace UnityEngine.Assertions
{
}

namespace MoreMountains.Tools
{
}

namespace I2.Loc
{
}

namespace strange.extensions.signal.impl
{
}
