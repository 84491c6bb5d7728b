using Sfs2X;

namespace MelvaLio.Commom
{
    /// <summary>
    /// 系统配置静态类
    /// </summary>
    public class SystemConfig
    {
        /// <summary>
        /// 协议号，必须配置
        /// </summary>
        public const int ProtocolVersion = 1;

        /// <summary>
        /// 客户端SDK版本
        /// </summary>
        public const string ClientSdkVersion = "1.03.9";

        /// <summary>
        /// 服务器的区块地址
        /// </summary>
        public static string DistribtorUri = "http://10.0.0.3/";
        /// <summary>
        /// 数据多语言支持设置
        /// </summary>
        public static string LocalizetionLanguage = "zh_cn";
        /// <summary>
        /// 登陆服务器Zone
        /// </summary>
        public static string LoginServerZone = "MissionFireLoginZone";
        /// <summary>
        /// 索引服务器Zone
        /// </summary>
        public static string GameZoneName = "MissionFireGameZone";
        /// <summary>
        /// 登陆服务器大厅
        /// </summary>
        public static string GetServerListRoom = "Lobby";

        /// <summary>
        /// 进入游戏房间
        /// </summary>
        public static string PlayerGameRoom = "Lobby";

        /// <summary>
        /// 负载服务器域名地址
        /// </summary>
        public static string BalancerServerIp = "10.0.0.6";
        /// <summary>
        /// 负载服务器端口
        /// </summary>
        public static int BalancerServerPort = 9933;
        /// <summary>
        /// 获取索引服务器IP
        /// </summary>
        public static string GetServerListIP = "10.0.0.6";
        /// <summary>
        /// 获取索引服务器端口
        /// </summary>
        public static int GetServerListPort = 9933;
        /// <summary>
        /// 获取索引服务器设置 外网IP
        /// </summary>
        public static string GetServerListOutSideNetIP = "203.0.113.10";
        /// <summary>
        /// 获取索引服务器设置 外网端口
        /// </summary>
        public static int GetServerListOutSideNetPort = 9933;

        /// <summary>
        /// PVP游戏服务器
        /// </summary>
        public static string pvpServerAddress = "10.0.0.6";
        /// <summary>
        /// PVP端口
        /// </summary>
        public static int pvpServerPort = 9933;
        /// <summary>
        /// PVP游戏服务器zone
        /// </summary>
        public static string pvpZone = "PvpZone";
        /// <summary>
        /// GVE游戏服务器
        /// </summary>
        public static string gveServerAddress = "10.0.0.6";
        /// <summary>
        /// GVE端口 
        /// </summary>
        public static int gveServerPort = 9933;
        /// <summary>
        /// GVE游戏服务器zone
        /// </summary>
        public static string gveZone = "GveZone";

        /// <summary>
        /// 客户端信息统计服务器
        /// </summary>
        public static string AnalyticsServerAddress = "10.0.0.88";
        /// <summary>
        /// 客户端信息统计服务器端口
        /// </summary>
        public static int AnalyticsServerPort = 9933;
        /// <summary>
        /// 客户端信息统计服务器Zone
        /// </summary>
        public static string AnalyticsZone = "AnalyticsZone";

        /// <summary>
        /// 客户端信息统计服务器 外网IP
        /// </summary>
        public static string AnalyticsServerInternetIP = "203.0.113.10";
        /// <summary>
        /// 客户端信息统计服务器 外网端口
        /// </summary>
        public static int AnalyticsServerInternetPort = 9933;

        /// <summary>
        /// 设定游戏码
        /// </summary>
        public static int GameCode = 1;
        /// <summary>
        /// 控制是否启用日志输出
        /// </summary>
        public static bool EnableInfoLog = true;
        /// <summary>
        /// 控制是否启用警告输出
        /// </summary>
        public static bool EnableWaringLog = true;
        /// <summary>
        /// 控制是否启用错误输出
        /// </summary>
        public static bool EnableErrorLog = true;
        /// <summary>
        /// 控制是否开启异常日志堆栈
        /// </summary>
        public static bool EnableExceptionLog = true;

        public static float InitTimeout = 15.0f;

        /// <summary>
        /// pvp最大重连次数
        /// </summary>
        public static int pvpReconnectThreshold = 3;
        /// <summary>
        /// 重连延迟时间
        /// </summary>
        public static int pvpReconnectDealyTime = 6 ;

        /// <summary>
        /// server config: main team is 0...2
        /// </summary>
        public static int pvpMainTeamPosition = 1;

        /// <summary>
        /// 判断网络是否静默的时间
        /// </summary>
        public static int pvpConnectThresholdTime = 30;
        /// <summary>
        /// 判断网络好坏的阈值
        /// </summary>
        public static int pvpNetSpeedThreshold = 2;
        /// <summary>
        /// pvp杀死敌人减少对手的Grade等级积分数量
        /// </summary>
        public static int pvpGradeScoreWhenKill = 5;
        /// <summary>
        /// pvp杀死敌人增加自己的Rank等级积分数量
        /// </summary>
        public static int pvpRankScoreWhenKill = 5;
        /// <summary>
        /// pvp积分等级升级的时候增加玩家黄金数量
        /// </summary>
        public static int pvpGradeScoreToGold = 5;

        /// <summary>
        /// 挑战赛信息文件
        /// </summary>
        public static string challengeStageDataile = "AssetBundles/pvcinfo.xml";

        /// <summary>
        /// PVC每三个段位有礼包
        /// </summary>
        public static int pvcGiftSegment = 3;
        /// <summary>
        /// PVC每三个levels是一组
        /// </summary>
        public static int pvcLevelsOfGroup = 3;
        /// <summary>
        /// PVC特殊的Level需要的条件
        /// </summary>
        public static int pvcSpeciaLevellCondition = 2;
        /// <summary>
        /// PVC战斗消耗的能量点数
        /// </summary>
        public static int PvcBatteryCost = 6;

        /// <summary>
        /// PVC战斗胜利奖励经验
        /// </summary>
        public static int PvcExperience = 60;
    }
}
