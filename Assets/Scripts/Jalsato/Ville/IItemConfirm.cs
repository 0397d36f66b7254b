namespace Jalsato.Ville
{
    /// <summary>
    /// アイテム（マスタID）を消費するリクエストです。
    /// </summary>
    public interface IItemConfirm
    {
        /// <summary>対象のマスタID</summary>
        int MasterId { get; }
    }
}
