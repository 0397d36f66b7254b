// Namespaces the game's files import and that hold nothing the game uses.
namespace Jalsato.Unity { }
namespace Jalsato.Framework { }
namespace Jalsato.Framework.Extensions { }
namespace Jalsato.CarrotServer.Api.Dto { }
namespace Jalsato.WebAPI { }
