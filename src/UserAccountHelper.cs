/*
 * Holds account state shared across the whole process. The static constructor picks the default
 * account implementation depending on whether the app runs in a UWP environment. Initialize copies
 * the given settings into AccountConfig and records the first-launch time. It then starts a coupon
 * countdown that runs only within 24 hours of that time and passes each tick on to CountdownTask
 * subscribers.
 */
using EasyPay.Control;
using EasyPay.Tool;
using EasyPay.ViewModel;
using System;

namespace EasyPay
{
    public class UserAccountHelper
    {
        /// <summary>
        /// 给统计服务确认到底是用微软账户还是Nation账户
        /// </summary>
        public static string UsetRole {
            get { return userRole; }
            set {
                // Logs every new role to the console before storing it.
                System.Console.WriteLine("设置用户角色:"+ value);
                userRole = value;
            }
        }
        /// <summary>
        /// 广告是否显示
        /// </summary>
        public static bool IsDisplayAdvertisement;
        /// <summary>
        /// 优惠券倒计时
        /// </summary>
        public static System.Windows.Threading.DispatcherTimer CouponCountDownTimer;
        /// <summary>
        /// 倒计时事件
        /// </summary>
        public static event Action<object, EventArgs> CountdownTask;


        public static IUserAccount DefaultAccount { get; private set; }
        /// <summary>
        /// FirstLaunchTime must be assigned before StartTimer runs, because StartTimer reads it to
        /// decide whether to start.
        /// </summary>
        public static void Initialize(string aliAPPID,string packageName, string authKey,string channelName,string version,string dateTime) {
            AccountConfig.ALILogin_WebURL_Arg_APPID = aliAPPID;
            AccountConfig.Lantanex_AUTH_PackageName = packageName;
            AccountConfig.Lantanex_AUTH_Salt = authKey;
            AccountConfig.Lantanex_ChannelName = channelName;
            AccountConfig.Lantanex_Version = version;
            FirstLaunchTime = dateTime;
            StartTimer();
        }
        /// <summary>
        /// Runs before any static member is first used, so DefaultAccount is set before Initialize
        /// or any caller reads it.
        /// </summary>
        static UserAccountHelper() {
            if (EnvironmentHelper.IsUWPEnvironment)
            {
                DefaultAccount = new MicrosoftUserAccount();
            }
            else {
                
                DefaultAccount = new NationUserAccount();
            }
        }

        /// <summary>
        /// 启动倒计时关闭弹窗
        /// </summary>
        public static void StartTimer() {
            //计时是否已经超过24小时,否则开始计时
            if (!string.IsNullOrEmpty(FirstLaunchTime)) {
                // Convert.ToDateTime throws if the stored text cannot be parsed. For example, a
                // first launch 2 hours ago plus 24 hours is 22 hours ahead of now, so Compare
                // returns a positive value and the timer starts.
                if (DateTime.Compare(Convert.ToDateTime(FirstLaunchTime).AddHours(24), DateTime.Now) > 0)
                {
                    CouponCountDownTimer = new System.Windows.Threading.DispatcherTimer();
                    
                    // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds,
                    // so the timer ticks every 30 milliseconds.
                    CouponCountDownTimer.Interval = new TimeSpan(0, 0, 0, 0, 30);
                    // The null check keeps a tick with no subscribers from throwing.
                    CouponCountDownTimer.Tick += delegate (object sender, EventArgs e) { if (CountdownTask != null) { CountdownTask(sender, e); } };
                    CouponCountDownTimer.Start();
                }
            }
        }

        /// <summary>
        /// 用户第一次运行程序的时间
        /// </summary>
        public static string FirstLaunchTime { get; set; }

        /// <summary>
        /// 所属平台
        /// </summary>
        public static NetPowAnalysisUnite.DataServicesPlatform CurrentPlatform { get; set; }

        private static string userRole;
    }
}
