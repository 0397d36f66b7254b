namespace Jalsato.Service.Eden
{
	/// <summary>
	/// 動物の移動状態（AnimalMoveModel.State の値。AnimalMoveModel.StateIdle〜StatePaused と同じ）
	/// </summary>
	public enum MoveState
	{
		/// <summary>
		/// These numbers must stay equal to the AnimalMoveModel state constants named beside each
		/// member.
		/// </summary>
		INIT = 0,	// StateIdle: 立ち始め
		WAIT = 1,	// StateWaiting: 開始待ち
		READY = 2,	// StateThinking: 動くかどうか決める
		MOVE = 3,	// StateStaying: 立ったまま
		FIND = 4,	// StateFinding: 行き先を探す
		START = 5,	// StateMoving: 移動中
		PAUSE = 6,	// StatePaused: 外から止められている
	}
}
