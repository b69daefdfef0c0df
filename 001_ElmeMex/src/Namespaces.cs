// Namespaces that the files' using lines name and that hold none of the types they use.
namespace BF2Errors
{
}
namespace BF2ForTableElementReader
{
}
namespace BF2Statics
{
}
namespace BF2UI
{
}
namespace BF2statistics
{
}
namespace BFProtocol
{
}
namespace ElmeMex.Client
{
}
namespace ElmeMex.Common.BInary
{
}
namespace ElmeMex.Common.Thread
{
}
namespace ElmeMex.Core
{
}
namespace ElmeMex.Lib.BigFish2
{
}
namespace ElmeMex.SEUnity3D.PublicInterface.Event2
{
}
namespace ElmeMex.UI
{
}
namespace OpenExtensions
{
}
namespace Renrotix.NetworkChecker
{
}
namespace Smart
{
}
namespace UILibData
{
}
namespace muy
{
}
namespace sw.play
{
}
