namespace Jalsato.Service.Eden
{
    /// <summary>
    /// <para>ENUM</para>
    /// <para>MINIGAMETYPE</para>
    /// 
    /// <para>DESCRIPTION</para>
    /// <para>ミニゲームマスタ(MasterMinigameModel.Type)のステージの種類</para>
    /// </summary>
    public enum MINIGAMETYPE
    {
        /// <summary>
        /// Values start at 1 and are matched against MasterMinigameModel.Type, so 0 is not a valid
        /// stage type.
        /// </summary>
        ISLAND = 1,
        BIGISLAND = 2,
        LUCKY = 3,
        SPECIAL = 4,    // イベント(TypeAttr = MasterMinigameEventModel.Id)
    }
}
