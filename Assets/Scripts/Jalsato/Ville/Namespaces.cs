// 他のファイルの using にだけ現れる名前空間です（中身は使われていません）。

// ファイルの先頭で using Ville; と書かれる、Jalsato.Ville の旧名です。
namespace Ville
{
}

// フレームワークのイベントハンドラが using するログ用の名前空間です。
namespace LetsTestGUILog
{
}

// フレームワークの設定の名前空間です。
namespace Jalsato.Ville.Configuration
{
}

// フレームワークの各部の名前空間です（StageModel の旧モジュールと Game が using するだけです）。
namespace Jalsato.Ville.Download
{
}

namespace Jalsato.Ville.Master
{
}

namespace Jalsato.Ville.Scene
{
}

namespace Jalsato.Ville.Support
{
}

namespace Jalsato.Ville.TaskQueue
{
}

namespace Jalsato.Ville.Util
{
}

namespace Jalsato.Ville.WebAPI
{
}
