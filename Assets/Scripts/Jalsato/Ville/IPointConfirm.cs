namespace Jalsato.Ville
{
    /// <summary>
    /// レスポンスの値（LP、アイテム数）を、クライアントで予想した値と照合するリクエストです。
    /// </summary>
    public interface IPointConfirm
    {
        /// <summary>レスポンスで返るはずの値</summary>
        int Expected { get; set; }
    }
}
