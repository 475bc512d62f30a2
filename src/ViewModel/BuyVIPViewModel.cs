/*
 * Drives the VIP purchase dialog and the leave-confirmation dialog shown when it is closed.
 * BuyVIPViewModel copies the shared account's login and privilege status on the UI thread,
 * rebuilds PurchaseItems from the account's Privileges when privileges arrive, and gives the view
 * Load, Purchase and Close commands. Purchase logs the user in if needed, matches the selected
 * item back to a PrivilegeItem, and then either buys through the account on mac or shows a QR code
 * dialog elsewhere. On Windows, a 24-hour window counted from the stored first launch time drives
 * a countdown display and decides when prices are requested again. Closing either exits directly
 * or asks through LeaveViewModel, whose Stay answer starts a purchase of the first item.
 */
using EasyPay.Model;
using EasyPay.Tool;
using EasyPay.View;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Dialog = HandyControl.Controls.Dialog;

namespace EasyPay.ViewModel
{
    public class BuyVIPViewModel : ViewModelBase, IDialogResultable<object>
    {

        /// <summary>
        /// Read only by OnLoaded: when true and an item can be bought, loading selects the first
        /// item and starts a purchase at once. The setter raises no change notification, so it must
        /// be set before LoadCommand runs.
        /// </summary>
        private bool isRightNowBuy = false;
        public bool IsRightNowBuy
        {
            get
            {
                return isRightNowBuy;
            }
            set
            {
                isRightNowBuy = value;
            }
        }
        /// <summary>
        /// Time left in the 24-hour countdown, refreshed by UserAccountHelper_CountdownTask each
        /// time CountdownTask fires.
        /// </summary>
        private TimeSpan countDownTimeSpan = new TimeSpan();
        public TimeSpan CountDownTimeSpan
        {
            get { return countDownTimeSpan; }
            set
            {
                Set<TimeSpan>("CountDownTimeSpan", ref countDownTimeSpan, value, true);
            }
        }

        /// <summary>
        /// Set by OnLoaded while the stored first launch time is less than 24 hours old, and
        /// cleared by StopTimer.
        /// </summary>
        private bool isDisplayCountDown;
        public bool IsDisplayCountDown
        {
            get { return isDisplayCountDown; }
            set
            {
                Set<bool>("IsDisplayCountDown", ref isDisplayCountDown, value, true);
            }
        }
        public event Action<TimeSpan> SendTimeSpan;
        public bool IsDisplayDoubleEleven
        {
            // Compares the current time with a hard-coded cutoff parsed in the current culture; no
            // change notification is raised, so a binding keeps the value it read first.
            get { return DateTime.Now < DateTime.Parse("2022/1/1 00:00:00"); }
        }
        /// <summary>
        /// 获取折扣之前的价格
        /// </summary>
        private string priceBeforeDiscount;
        public string PriceBeforeDiscount
        {
            get
            {
                return priceBeforeDiscount;
            }
            set
            {
                priceBeforeDiscount = value;
                this.RaisePropertyChanged(() => this.PriceBeforeDiscount);
            }
        }

        /// <summary>
        /// True only for a logged-in user already marked VIP; Purchase then skips buying and
        /// OnClose exits without the leave prompt.
        /// </summary>
        public bool IsShowReadyBuy
        {
            get
            {
                return UserLoginStatus == LoginStatus.Suc && UserAccountHelper.DefaultAccount.User != null && UserAccountHelper.DefaultAccount.User.IsVIP;
            }
        }
        /// <summary>
        /// Fixed in the constructor from the account. IsShowSubscribe and the discount flags read it
        /// without change notification.
        /// </summary>
        private Platform currentPlatform;

        public Platform CurrentPlatform
        {
            get { return currentPlatform; }
            set
            {
                currentPlatform = value;
            }
        }


        private LoginStatus loginStatus = LoginStatus.Loading;
        /// <summary>
        /// The setter raises notifications only for IsShowCircleProgress and IsShowReadyBuy, so
        /// bindings to UserLoginStatus itself are not refreshed.
        /// </summary>
        public LoginStatus UserLoginStatus
        {
            get { return loginStatus; }
            set
            {
                loginStatus = value;
                RaisePropertyChanged("IsShowCircleProgress");
                RaisePropertyChanged("IsShowReadyBuy");
            }
        }
        public PrivilegeStatus getPrivilegeStatus = PrivilegeStatus.Loading;
        /// <summary>
        /// Changing it refreshes the panels derived from it: Loading (or a loading login) shows the
        /// progress ring, Fail the reload view and Suc the privilege list.
        /// </summary>
        public PrivilegeStatus GetPrivilegeStatus
        {
            get { return getPrivilegeStatus; }
            set
            {
                getPrivilegeStatus = value;
                RaisePropertyChanged("IsShowCircleProgress");
                RaisePropertyChanged("IsShowReloading");
                RaisePropertyChanged("IsShowVIPPrivilege");
            }
        }

        public ObservableCollection<PurchaseItem> PurchaseItems { get; set; } = new ObservableCollection<PurchaseItem>();

        public RelayCommand LoadCommand { get; set; }
        public RelayCommand CloseCommand { get; set; }

        public bool IsShowCircleProgress
        {
            get
            {
                return GetPrivilegeStatus == PrivilegeStatus.Loading || UserLoginStatus == LoginStatus.Loading;
            }
        }

        public bool IsShowReloading
        {
            get
            {
                return GetPrivilegeStatus == PrivilegeStatus.Fail;
            }
        }

        public bool IsShowVIPPrivilege
        {
            get
            {
                return GetPrivilegeStatus == PrivilegeStatus.Suc;
            }
        }

        public bool IsShowSubscribe
        {
            get
            {
                return CurrentPlatform == Platform.win32;
            }
        }


        /// <summary>
        /// While true, CanPurchase is false; the setter raises CanExecuteChanged so a bound
        /// purchase button disables and re-enables with it.
        /// </summary>
        private bool purchaseDoubleClickPrevent;
        /// <summary>
        /// 防止购买二次提交
        /// </summary>
        public bool PurchaseDoubleClickPrevent
        {
            get
            {
                return purchaseDoubleClickPrevent;
            }
            set
            {
                purchaseDoubleClickPrevent = value;
                PurchaseCommand?.RaiseCanExecuteChanged();
            }
        }


        public RelayCommand PurchaseCommand { get; set; }

        private PurchaseItem selectedPurchaseItem;
        /// <summary>
        /// A null selection blocks purchasing, so every change re-queries the command's can-execute
        /// state.
        /// </summary>
        public PurchaseItem SelectedPurchaseItem
        {
            get => selectedPurchaseItem;
            set
            {
                Set<PurchaseItem>("SelectedPurchaseItem", ref selectedPurchaseItem, value, true);
                Console.WriteLine(value?.Price);
                PurchaseCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// CloseAction is whatever the dialog host assigns; it runs after a VIP purchase is
        /// confirmed or when OnClose decides to exit.
        /// </summary>
        public object Result { get; set; }
        public Action CloseAction { get; set; }


        public BuyVIPViewModel()
        {
            CurrentPlatform = UserAccountHelper.DefaultAccount.CurrentPlatform;
            // Statuses are read at once so the view starts in the account's current state, and the
            // subscriptions below keep it in step; if privileges are already loaded,
            // GetPrivilegeMessage fills PurchaseItems here.
            GetLoginMessage();
            GetPrivilegeMessage();
            UserAccountHelper.DefaultAccount.CurrentLoginStatusChanged += DefaultAccount_CurrentLoginStatusChanged;
            UserAccountHelper.DefaultAccount.CurrentPrivilegeStatusChanged += DefaultAccount_CurrentPrivilegeStatusChanged;
            // CanPurchase is the can-execute test; the selection and double-click setters call
            // RaiseCanExecuteChanged so the view re-queries it.
            PurchaseCommand = new RelayCommand(Purchase, CanPurchase,false);
            LoadCommand = new RelayCommand(OnLoaded,false);
            CloseCommand = new RelayCommand(OnClose,false);
        }

        /// <summary>
        /// Runs from LoadCommand. For anyone who is not a logged-in VIP it refreshes both statuses,
        /// subscribes to the account events and starts the countdown; on Windows it then chooses
        /// the countdown display and requests privilege items, elsewhere it retries a failed
        /// privilege load; finally it may start an immediate purchase.
        /// </summary>
        private async void OnLoaded()
        {
            
            if (UserAccountHelper.DefaultAccount.CurrentLoginStatus != LoginStatus.Suc || (UserAccountHelper.DefaultAccount.User == null || UserAccountHelper.DefaultAccount.User.IsVIP == false))
            {
                GetLoginMessage();
                GetPrivilegeMessage();
                UserAccountHelper.DefaultAccount.CurrentLoginStatusChanged += DefaultAccount_CurrentLoginStatusChanged;
                UserAccountHelper.DefaultAccount.CurrentPrivilegeStatusChanged += DefaultAccount_CurrentPrivilegeStatusChanged;
                UserAccountHelper.StartTimer();
                // UserAccountHelper_CountdownTask updates CountDownTimeSpan and stops the timer
                // once 24 hours from first launch have passed.
                UserAccountHelper.CountdownTask += UserAccountHelper_CountdownTask;
            }
            // IsShowDiscount is always true on win32, so this reduces to CurrentPlatform ==
            // Platform.win32.
            if (IsShowDiscountNative)
            {
                IsDisplayCountDown = false;
                // Example: first launch stored as 10:00 and now 09:00 the next day leaves 10:00
                // plus 24 hours still ahead, so the countdown shows; from 10:00 on it stays
                // hidden. Convert.ToDateTime throws FormatException if the stored text does not
                // parse.
                if (!String.IsNullOrEmpty(UserAccountHelper.FirstLaunchTime))
                {
                    if (DateTime.Compare(Convert.ToDateTime(UserAccountHelper.FirstLaunchTime).AddHours(24), DateTime.Now) > 0)
                    {
                        IsDisplayCountDown = true;
                    }
                }
                if (String.IsNullOrEmpty(UserAccountHelper.FirstLaunchTime))//首次安装要看是否在24-96署名内
                {
                    GetItemPriceById24Between72();
                }
                else
                {
                    DateTime now = DateTime.Now;
                    DateTime firstTime = Convert.ToDateTime(UserAccountHelper.FirstLaunchTime);
                    // Traced: within 24 hours GetItemPriceById runs; at 48 hours first launch plus
                    // 96 hours is still ahead, so GetItemPriceById24Between72 runs; after 96 hours
                    // GetItemPriceById runs. Both helpers await the same GetAllPrivilegeItem call.
                    if (IsDisplayCountDown)
                    {
                        if (DateTime.Compare(firstTime.AddHours(24), now) >= 0)
                        {
                            GetItemPriceById();
                        }
                    }
                    else
                    {
                        if (DateTime.Compare(firstTime.AddHours(96), now) < 0)//保存时间超过96h非运营中用原价
                        {
                            GetItemPriceById();
                        }
                        else
                        {
                            GetItemPriceById24Between72();
                        }
                    }
                }
            }
            else
            {
                // Off Windows, privileges are fetched again only after a failed load; otherwise
                // the list already built is kept.
                if (GetPrivilegeStatus == PrivilegeStatus.Fail)
                {
                    await UserAccountHelper.DefaultAccount.GetAllPrivilegeItem();
                }
            }

            // The price helpers above are async void and not awaited, so this check runs before
            // their requests finish and sees only items already in PurchaseItems. CanPurchase
            // needs a selection, and GeneratePrivilege leaves one only when it added items.
            if (IsRightNowBuy && CanPurchase())
            {
                SelectedPurchaseItem = PurchaseItems[0];
                if (SelectedPurchaseItem != null)
                {
                    // The string argument is ignored because PurchaseCommand wraps the
                    // parameterless Purchase.
                    PurchaseCommand.Execute("chuxiao");
                }
            }
        }

        /// <summary>
        /// Awaits the account's privilege request and discards its result; PurchaseItems is rebuilt
        /// only when GetPrivilegeMessage later sees a Suc status.
        /// </summary>
        private async void GetItemPriceById24Between72()
        {
            await UserAccountHelper.DefaultAccount.GetAllPrivilegeItem();
        }

        private async void GetItemPriceById()
        {
            await UserAccountHelper.DefaultAccount.GetAllPrivilegeItem();
        }

        /// <summary>
        /// Account events pass only the new status; both handlers re-read it from the account
        /// through the Get...Message methods.
        /// </summary>
        private void DefaultAccount_CurrentPrivilegeStatusChanged(PrivilegeStatus obj)
        {
            GetPrivilegeMessage();
        }

        private void DefaultAccount_CurrentLoginStatusChanged(LoginStatus obj)
        {
            GetLoginMessage();
        }

        /// <summary>
        /// 输出登录状态
        /// </summary>
        public void GetLoginMessage()
        {
            // Dispatcher.Invoke runs the update synchronously on the UI thread, so the setter's
            // notifications and any PurchaseItems changes happen there whichever thread raised the
            // account event.
            Application.Current.Dispatcher.Invoke(() =>
            {
                UserLoginStatus = UserAccountHelper.DefaultAccount.CurrentLoginStatus;
            });
        }
        /// <summary>
        /// 输出获取优惠状态
        /// </summary>
        public void GetPrivilegeMessage()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                GetPrivilegeStatus = UserAccountHelper.DefaultAccount.CurrentLPrivilegeStatus;
                // Only a Suc status rebuilds the list; Loading or Fail leaves the previous items
                // in place.
                if (GetPrivilegeStatus == PrivilegeStatus.Suc)
                {
                    GeneratePrivilege();
                }
            });
        }


        /// <summary>
        /// Rebuilds PurchaseItems from the account's Privileges in their order and selects the
        /// first entry as the recommended one. A null Privileges list leaves items and selection
        /// untouched; an empty one clears the items and sets the selection to null.
        /// </summary>
        public  void GeneratePrivilege()
        {
            if (UserAccountHelper.DefaultAccount.Privileges != null)
            {
                PurchaseItems.Clear();
                foreach (PrivilegeItem item in UserAccountHelper.DefaultAccount.Privileges)
                {
                    // On mac the store's own price text is shown as is; other platforms prefix ￥
                    // and replace the title with a localized one chosen by VIPType.
                    if (CurrentPlatform==Platform.mac)
                    {
                        PurchaseItems.Add(new PurchaseItem { DisplayPrice=  item.Price, Price = item.DigitalPrice, Name = item.Title,StoreID=item.Key,VIPType=item.VIPType });
                    }
                    else
                    {
                        string title = item.Title;
                        if (item.VIPType != null)
                        {
                            // VIPType codes map to resource keys: 7 VIP_Week, 1 VIP_Month, 3
                            // VIP_Quarter, 12 VIP_Year, 13 VIP_Fever; any other code keeps the
                            // item's own title. A missing resource key gives a null Name.
                            switch (item.VIPType)
                            {
                                case 7:
                                    title = GetI18NString("VIP_Week");
                                    break;
                                case 1:
                                    title = GetI18NString("VIP_Month");
                                    break;
                                case 3:
                                    title = GetI18NString("VIP_Quarter");
                                    break;
                                case 12:
                                    // YearsPriceABTest edits the shared PrivilegeItem before it is
                                    // copied, so both the list entry and the later lookup in
                                    // Purchase see the changed price.
                                    YearsPriceABTest(item);
                                    title = GetI18NString("VIP_Year");
                                    break;
                                case 13:
                                    // CountDownIsOver returns true while less than 24 hours have
                                    // passed since first launch, so this branch runs only after
                                    // that window or when no launch time is stored. It then sets
                                    // DigitalPrice from Price parsed as a number: Price "68" gives
                                    // 68, and unparsable text keeps the old DigitalPrice.
                                    if (!CountDownIsOver())
                                    {
                                        double cash = item.DigitalPrice;
                                        if (double.TryParse(item.Price, out cash))
                                        {
                                            item.DigitalPrice = cash;
                                        }
                                    }
                                    // With several type-13 items, the last one's Price text is
                                    // kept.
                                    PriceBeforeDiscount = item.Price;
                                    title = GetI18NString("VIP_Fever");
                                    break;
                                default:
                                    break;
                            }
                        }
                        PurchaseItems.Add(new PurchaseItem { DisplayPrice = "￥"+item.Price, Price = item.DigitalPrice, Name = title, StoreID = item.Key, VIPType = item.VIPType });
                    }
                }
               // The first item in the list is always the one marked recommended and selected.
               var mostPopular=PurchaseItems.FirstOrDefault();
                if (mostPopular!=null)
                {
                    mostPopular.IsRecommend = true;
                }
                SelectedPurchaseItem =    PurchaseItems.FirstOrDefault(v => v.IsRecommend);
            }
           
        }

        /// <summary>
        /// Blocks repeat clicks through PurchaseDoubleClickPrevent, logs the user in first if login
        /// failed, then buys the selected item unless the user is already VIP.
        /// </summary>
        public async   void Purchase()
        {
            BaseUserAccount user = (BaseUserAccount)UserAccountHelper.DefaultAccount;
            user.NotifyEnterVipBuyAction(user.PurchaseSource);
            PurchaseDoubleClickPrevent = true;
            if (UserLoginStatus == LoginStatus.Fail)
            {
                if (CurrentPlatform == Platform.win32)
                {
                    // On Windows login happens in a UserLogin dialog in the BuyVIP dialog host;
                    // its bool result is unused, and the check below reads UserLoginStatus again,
                    // which only the login status handlers change.
                    await Dialog.Show(new UserLogin(), "BuyVIP").Initialize<UserLoginViewModel>(v =>
                    {

                    }).GetResultAsync<bool>();
                }
                else
                {
                    await UserAccountHelper.DefaultAccount.UserLoginAsync();
                }
            }
            // A status still Loading after login skips buying without any message.
            if (UserLoginStatus == LoginStatus.Suc && !IsShowReadyBuy)
            {
                // The selected item is matched back to its PrivilegeItem by price and store key;
                // if none matches, DoPurchase receives null.
                PrivilegeItem result = UserAccountHelper.DefaultAccount.Privileges.FirstOrDefault(v => v.DigitalPrice == SelectedPurchaseItem.Price && v.Key == SelectedPurchaseItem.StoreID);
                DoPurchase(result);
            }

            // DoPurchase is async void, so this runs as soon as DoPurchase reaches its first
            // await, not when the QR code dialog or store purchase finishes.
            PurchaseDoubleClickPrevent = false;
        }



        /// <summary>
        /// 购买VIP
        /// </summary>
        async void DoPurchase(PrivilegeItem privilegeItem)
        {
            // mac buys through the account and starts a login refresh on success without awaiting
            // it; other platforms show the QR code dialog and wait for it to close.
            if (UserAccountHelper.DefaultAccount.CurrentPlatform == Platform.mac)
            {
                var purchaseResult = await UserAccountHelper.DefaultAccount.Purchase(privilegeItem);
                if (purchaseResult.IsSuccess)
                {
                    UserAccountHelper.DefaultAccount.UserLoginAsync();
                }
            }
            else
            {
                await Dialog.Show(new QRCode(), "BuyVIP").Initialize<QRCodeViewModel>(v =>
                {
                v.Privilege = privilegeItem;
                }).GetResultAsync<object>();
                // After the QR dialog closes, only the user's VIP flag decides whether the
                // purchase is reported and this dialog closed.
                if (UserAccountHelper.DefaultAccount.User?.IsVIP ?? false)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                     {
                         BaseUserAccount user = (BaseUserAccount)UserAccountHelper.DefaultAccount;
                         user.NotifyEnterPurchased(user.PurchaseSource, true);
                         CloseAction?.Invoke();
                     });
               
                }
                // The default login refresh runs on every non-mac purchase, whether or not the
                // user became VIP.
                UserAccountHelper.DefaultAccount.DefaultUserLoginAsync(true);

            }
        }

        /// <summary>
        /// Serves as the command's can-execute test and is checked by OnLoaded and OnClose before
        /// they run PurchaseCommand.
        /// </summary>
        public   bool CanPurchase()
        {
            return SelectedPurchaseItem != null && PurchaseDoubleClickPrevent == false;
        }


        /// <summary>
        /// Looks the key up in application-wide resources; a blank or missing key returns null.
        /// </summary>
        protected string GetI18NString(string i18NKey)
        {
            if (!string.IsNullOrWhiteSpace(i18NKey) && Application.Current.Resources.Contains(i18NKey))
            {
                return Application.Current.Resources[i18NKey].ToString();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// VIP界面关闭，包括X和返回按钮
        /// </summary>
        public async void OnClose()
        {
          
            if (this.IsShowReadyBuy || this.GetPrivilegeStatus != PrivilegeStatus.Suc)//如果是VIP用户或无优惠信息直接退出
            {
                BaseUserAccount user = (BaseUserAccount)UserAccountHelper.DefaultAccount;
                // Every exit path clears IsHasShowVip and calls NotifyEnterPurchased with false
                // before CloseAction; the Stay path does neither.
                user.IsHasShowVip = false;
                user.NotifyEnterPurchased(user.PurchaseSource, false);
                CloseAction?.Invoke();
            }
            else if (!UserAccountHelper.IsDisplayAdvertisement)
            {
                LeaveWindow leaveDialog = new LeaveWindow();
                // Both prices come from the first item even if another is selected. Example: a
                // DisplayPrice of "￥30" gives PriceBeforeDiscount "30"; outside UWP,
                // PermanentMember is the numeric Price as text.
                if (PurchaseItems.Count > 0)
                {
                    (leaveDialog.DataContext as LeaveViewModel).PermanentMember =EnvironmentHelper.IsUWPEnvironment
                        ? PurchaseItems[0].DisplayPrice
                        : PurchaseItems[0].Price.ToString().Replace("￥", "");
                    (leaveDialog.DataContext as LeaveViewModel).PriceBeforeDiscount = PurchaseItems[0].DisplayPrice.Replace("￥", "");
                }

                // Leave gives true and closes this dialog; Stay gives false and starts buying the
                // first item instead, provided a selection exists and no purchase is running.
                bool result = await HandyControl.Controls.Dialog.Show(leaveDialog, "BuyVIP").GetResultAsync<bool>();
                if (result)
                {
                    BaseUserAccount user = (BaseUserAccount)UserAccountHelper.DefaultAccount;
                    user.NotifyEnterPurchased(user.PurchaseSource, false);
                    user.IsHasShowVip = false;
                    CloseAction?.Invoke();
                }
                else
                {
                    if (CanPurchase())
                    {
                        SelectedPurchaseItem = PurchaseItems[0];
                        PurchaseCommand.Execute(null);
                    }
                    return;
                }
            }
            else//拦截广告时直接退出
            {
                 
                BaseUserAccount user = (BaseUserAccount)UserAccountHelper.DefaultAccount;
                user.NotifyEnterPurchased(user.PurchaseSource, false);
                user.IsHasShowVip = false;
                CloseAction?.Invoke();
            }   
        }

        /// <summary>
        /// 是否显示优惠相关信息
        /// </summary>
        public bool IsShowDiscount
        {
            get
            {
                // Off win32 this needs a non-empty Privileges list whose first item's Unit is
                // "CNY"; later items are not checked.
                return (CurrentPlatform==Platform.win32) || ((UserAccountHelper.DefaultAccount.Privileges != null && UserAccountHelper.DefaultAccount.Privileges.Count() > 0 && UserAccountHelper.DefaultAccount.Privileges[0].Unit == "CNY"));
            }
        }
        public bool IsShowDiscountNative
        {
            get
            {
                return IsShowDiscount && CurrentPlatform == Platform.win32;
            }
        }

        /// <summary>
        /// 停止定时器
        /// </summary>
        private void StopTimer()
        {
            // Hides the countdown and detaches this model's handler before stopping the shared
            // coupon timer, which may be null.
            IsDisplayCountDown = false;
            UserAccountHelper.CountdownTask -= UserAccountHelper_CountdownTask;
            UserAccountHelper.CouponCountDownTimer?.Stop();
           
        }

        /// <summary>
        /// 定时器方法
        /// </summary>
        private async void UserAccountHelper_CountdownTask(object arg1, EventArgs arg2)
        {
            // Example: first launch at 08:00 and a tick at 20:30 set CountDownTimeSpan to 11:30; a
            // tick at or after 08:00 the next day stops the timer and, on Windows, requests prices
            // again. Nothing happens while no launch time is stored.
            if (!String.IsNullOrEmpty(UserAccountHelper.FirstLaunchTime))
            {
                DateTime firstTime = Convert.ToDateTime(UserAccountHelper.FirstLaunchTime);
                if (DateTime.Compare(firstTime.AddHours(24), DateTime.Now) <= 0)//超过24h端接取消运营优惠恢复原价
                {
                    StopTimer();
                    if (IsShowDiscountNative)
                    {
                        GetItemPriceById24Between72();    
                    }
                    return;
                }
                else
                {
                    CountDownTimeSpan = firstTime.AddHours(24) - DateTime.Now;
                }

            }
        }

        /// <summary>
        /// Only role "b" changes prices, and only a year item priced exactly 12, which becomes 20
        /// with Price text "20"; the new price no longer equals 12, so another GeneratePrivilege
        /// run does not add 8 again.
        /// </summary>
        public void YearsPriceABTest(PrivilegeItem item)
        {
            if (!String.IsNullOrEmpty(UserAccountHelper.UsetRole) && UserAccountHelper.UsetRole == "b")
            {
                if (item.DigitalPrice == 12)
                {
                    item.DigitalPrice = item.DigitalPrice + 8;
                    item.Price = item.DigitalPrice.ToString();
                }
            }
        }
        /// <summary>
        /// 检查倒计是否结束
        /// </summary>
        public static bool CountDownIsOver()
        {
            if (!String.IsNullOrEmpty(UserAccountHelper.FirstLaunchTime))//首次安装要看是否在24-96署名内
            {
                DateTime firstTime = Convert.ToDateTime(UserAccountHelper.FirstLaunchTime);
                // True while first launch plus 24 hours is still in the future; false once that
                // moment passes or when no launch time is stored.
                if (DateTime.Compare(firstTime.AddHours(24), DateTime.Now) > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// 离开 继续观看
    /// </summary>
    public class LeaveViewModel : ViewModelBase, IDialogResultable<bool>
    {
        private string priceBeforeDiscount;
        public string PriceBeforeDiscount
        {
            get
            {
                return priceBeforeDiscount;
            }
            set
            {
                priceBeforeDiscount = value;
                this.RaisePropertyChanged(() => this.PriceBeforeDiscount);
            }
        }
        /// <summary>
        /// PermanentMember and PriceBeforeDiscount are filled by OnClose from the first purchase
        /// item before the dialog is shown.
        /// </summary>
        private string permanentMember;
        public string PermanentMember
        {
            get => permanentMember;
            set
            {
                Set<string>("PermanentMember", ref permanentMember, value, true);
            }
        }
        /// <summary>
        /// 留下按钮
        /// </summary>
        public RelayCommand StayCommand { get; set; }
        /// <summary>
        /// 确认离开按钮
        /// </summary>
        public RelayCommand LeaveCommand { get; set; }

        /// <summary>
        /// OnClose reads Result through GetResultAsync&lt;bool&gt;: true from Leave exits, false
        /// from Stay starts a purchase.
        /// </summary>
        public bool Result { get; set; }
        public Action CloseAction { get; set; }

        public LeaveViewModel()
        {
            StayCommand = new RelayCommand(Stay,false);
            LeaveCommand = new RelayCommand(Leave,false);
        }


        /// <summary>
        /// Result is set before CloseAction is invoked, so whatever runs on close sees the chosen
        /// answer.
        /// </summary>
        private void Stay()
        {
            Result = false;
            CloseAction?.Invoke();
        }

        private void Leave()
        {
            Result = true;
            CloseAction?.Invoke();
        }
    }
}
