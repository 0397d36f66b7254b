/// <summary>
/// 画面入力の共通パラメータ
/// </summary>
public static class ScreenParameters
{
    /// <summary>
    /// タップがドラッグに変わる移動量(ピクセル)
    /// </summary>
    public static float DragStartThreshold = 10f;
}
