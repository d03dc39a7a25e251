namespace TempPatrol
{
    /// <summary>
    /// 窗口消息号，GlobalVar.g_sendMessage 发送，各窗口 WndProc 处理 (取 WM_APP 0x8000 之后: Mono 自用 WM_USER+1、WM_USER+3 等消息号)
    /// </summary>
    class message
    {
        public const int MEM_OPEN_FILE_FIN = 0x8001;     //文件打开完成
        public const int MEM_CHAR_UPDATE_NAME = 0x8002;  //通道名称更新
        public const int MEM_CHAR_UPDATE_EN = 0x8003;    //通道使能更新
        public const int MEM_START_REC_CMD = 0x8004;     //开始记录
        public const int MEM_REC_UPDATE_CMD = 0x8005;    //记录数据更新
        public const int MES_SAVE_PICTURE = 0x8006;      //保存曲线图片
        public const int MES_PLOT_COLOR = 0x8007;        //曲线图颜色
        public const int MES_LANG_CHANGE_CMD = 0x8008;   //语言切换
        public const int MES_STOP_REC_CMD = 0x8009;      //断线停止记录
    }
}
