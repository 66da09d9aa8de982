/// <summary>
/// 任务本地消息的响应函数
/// </summary>
public delegate void TaskMsgReciveFun(E_TaskMsgType eTaskMsgType, System.Object msg);
