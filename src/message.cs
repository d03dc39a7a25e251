namespace TempPatrol
{
    /// <summary>
    /// 窗口消息号，GlobalVar.g_sendMessage 发送，各窗口 WndProc 处理 (WM_USER 0x400 之后)
    /// </summary>
    class message
    {
        public const int MEM_OPEN_FILE_FIN = 0x401;     //文件打开完成
        public const int MEM_CHAR_UPDATE_NAME = 0x402;  //通道名称更新
        public const int MEM_CHAR_UPDATE_EN = 0x403;    //通道使能更新
        public const int MEM_START_REC_CMD = 0x404;     //开始记录
        public const int MEM_REC_UPDATE_CMD = 0x405;    //记录数据更新
        public const int MES_SAVE_PICTURE = 0x406;      //保存曲线图片
        public const int MES_PLOT_COLOR = 0x407;        //曲线图颜色
        public const int MES_LANG_CHANGE_CMD = 0x408;   //语言切换
        public const int MES_STOP_REC_CMD = 0x409;      //断线停止记录
    }
}
