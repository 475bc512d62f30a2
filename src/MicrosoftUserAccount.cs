/*
 * Signs in through the Windows user account and the Microsoft Store, works out VIP status from
 * add-on licences, loads store add-ons as privilege items, and requests purchases. The
 * StoreContext property is shared state. DefaultUserLoginAsync and GetUserLogin set it.
 * DoGetAllPrivilegeItem logs in first when it is null. Purchase ties it to the main window before
 * buying. Login and privilege status on the base class go to Loading and then to Suc or Fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using EasyPay.Model;
using EasyPay.Tool;
using NetPowAnalysisUnite;
using Windows.Services.Store;
using Windows.System;

namespace EasyPay
{
    public class MicrosoftUserAccount : BaseUserAccount
    {
        /// <summary>
        /// The constructor is internal, so only this assembly can create instances.
        /// </summary>
        internal MicrosoftUserAccount() : base()
        {

        }
        User microsoftUser { get; set; }
        StoreContext microsoftStoreContext { get; set; }

        public override UserAccountType AccountType { get => UserAccountType.Mircosoft; }

        /// <summary>
        /// Returns false with status Fail when login fails, when the store lists no add-ons, or on
        /// any exception. Only items that PayPriceHelp turns into a non-null PrivilegeItem are
        /// kept.
        /// </summary>
        async private Task<bool> DoGetAllPrivilegeItem()
        {
            try
            {
                CurrentLPrivilegeStatus = PrivilegeStatus.Loading;

                if (microsoftStoreContext == null)
                {
                    // Passing false skips the cached user, so a full GetUserLogin runs and sets a
                    // user-bound store context.
                    if (!(await DefaultUserLoginAsync(false)))
                    {
                        CurrentLPrivilegeStatus = PrivilegeStatus.Fail;
                        return false;
                    }

                }
                List<PrivilegeItem> storeProducts = new List<PrivilegeItem>();
                // Call GetAssociatedStoreProductsAsync. This method works only if the signed-in user acquired the app through purchase.
                string[] productKinds = { "Durable", "Consumable", "Subscription" };
                StoreProductQueryResult queryResult = await microsoftStoreContext.GetAssociatedStoreProductsAsync(productKinds);
                if (queryResult.Products.Count == 0)
                {
                    CurrentLPrivilegeStatus = PrivilegeStatus.Fail;
                    return false;
                }
                foreach (var item in queryResult.Products.OrderByDescending(x => x.Value.Skus[0].CustomDeveloperData))
                {
                    var temp = PayPriceHelp.GetPriceABTestProduct(item.Value);
                    if (temp != null)
                    {
                        storeProducts.Add(temp);
                    }

                }
                // OrderBy uses PrivilegeItem.CompareTo, which sorts by DigitalPrice from high to
                // low. For example, prices 6, 30 and 12 end up as 30, 12, 6.
                Privileges = storeProducts.OrderBy(v => v).ToArray();
                CurrentLPrivilegeStatus = PrivilegeStatus.Suc;
                return true;
            }
            catch (Exception ex)
            {
                CurrentLPrivilegeStatus = PrivilegeStatus.Fail;
                return false;
            }
        }
        public override Task<bool> GetAllPrivilegeItem()
        {
            return DoGetAllPrivilegeItem();
        }
        async private Task<PayResult> DoPurchase(PrivilegeItem privilegeItem)
        {
            try
            {
                // The item's Key is passed as the store id of the add-on to buy.
                StorePurchaseResult result = await microsoftStoreContext.RequestPurchaseAsync(privilegeItem.Key);
                // Only Succeeded with no extended error counts as a purchase. Any other status
                // falls through to the failure result below without calling NotifyPurchased.
                if (result.Status == StorePurchaseStatus.Succeeded && result.ExtendedError == null)
                {
                    // The price is reported in hundredths and truncated by the int cast, so 6.5
                    // becomes 650. A null VIPType is reported as 0.
                    NotifyPurchased((int)(privilegeItem.DigitalPrice * 100), privilegeItem.Unit, privilegeItem.VIPType ?? 0, "microsoft", null, true);
                    NetPowAnalysisManager.NotifyVipChanged(true);
                    return new PayResult()
                    {
                        IsSuccess = true,
                        UserAccountType = UserAccountType.Mircosoft
                    };
                }
            }
            catch (Exception ex)
            {
                // On an exception, the failed attempt is still reported, with the VIP change flag
                // set to false.
                NotifyPurchased((int)(privilegeItem.DigitalPrice * 100), privilegeItem.Unit, privilegeItem.VIPType ?? 0, "microsoft", null, false);
                NetPowAnalysisManager.NotifyVipChanged(false);
                return new PayResult()
                {
                    IsSuccess = false,
                    UserAccountType = UserAccountType.Mircosoft
                };
            }

            return new PayResult()
            {
                IsSuccess = false,
                UserAccountType = UserAccountType.Mircosoft
            };
        }
        public override Task<PayResult> Purchase(PrivilegeItem privilegeItem)
        {
            // A desktop app must bind StoreContext to a window handle before the store can show
            // its purchase dialog.
            AssociationWindow();
            return DoPurchase(privilegeItem);
        }

        async private Task<bool> GetUserLogin()
        {
            try
            {
                CurrentLoginStatus = LoginStatus.Loading;
                // FindAllAsync is made asynchronous in Windows 10 and returns a Task
                var a = (await Windows.System.User.FindAllAsync()).ToArray();
                // Takes the first user that is both locally authenticated and of local type. If
                // there is none, the method ends with Fail.
                var user = a.Where(p => p.AuthenticationStatus ==
                    UserAuthenticationStatus.LocallyAuthenticated && p.Type == UserType.LocalUser).FirstOrDefault();
                if (user != null)
                {
                    User = new UserInfo();
                    microsoftUser = user;
                    var FirstName = await user.GetPropertyAsync("FirstName") as string;
                    var LastName = await user.GetPropertyAsync("LastName") as string;
                    // Each name comes from `as string`, so a missing name becomes null.
                    // Concatenation then gives a name with a stray space, such as "Ann ".
                    User.UserName = FirstName + " " + LastName;
                    microsoftStoreContext = StoreContext.GetForUser(microsoftUser);
                    List<StoreLicense> viplicenses = new List<StoreLicense>();
                    StoreAppLicense appLicense = await microsoftStoreContext.GetAppLicenseAsync();
                    // Enumerate the licenses
                    var vipinfos = (from v in appLicense.AddOnLicenses where v.Value != null orderby v.Value.ExpirationDate.DateTime descending select v).ToArray();
                    if (vipinfos != null && vipinfos.Count() > 0)
                    {
                        var dataTime = vipinfos.First().Value.ExpirationDate.DateTime;
                        // VIP requires an expiry at or after midnight tomorrow, so a licence that
                        // ends later today does not count. If licences exist but all end too soon,
                        // IsVIP stays at its default of false.
                        if (dataTime >= DateTime.Now.Date.AddDays(1))
                        {
                            User.IsVIP = true;
                            User.ExpiredDate = vipinfos.First().Value.ExpirationDate.DateTime.ToString("yyyy-MM-dd");


                        }

                    }
                    else
                    {

                        User.IsVIP = false;
                    }
                    // The cache is written before the status turns Suc, so listeners see the
                    // cached data already in place.
                    SetUserCache();
                    CurrentLoginStatus = LoginStatus.Suc;
                    return true;
                }
            }
            catch (Exception ex)
            {
                CurrentLoginStatus = LoginStatus.Fail;
                return false;
            }
            CurrentLoginStatus = LoginStatus.Fail;
            return false;
        }
        public override Task<bool> UserLoginAsync()
        {
            return GetUserLogin();
        }
        private void AssociationWindow()
        {
            IntPtr windowHandle = new WindowInteropHelper(MainWindowSingletonProvider.GetInstance.MainWindow).Handle;
            WinRT.Interop.InitializeWithWindow.Initialize(microsoftStoreContext, windowHandle);
        }
        /// <summary>
        /// Logout is not supported here and always returns false.
        /// </summary>
        public override bool UserLogoutAsync()
        {
            return false;
        }



        public override Task<bool> DefaultUserLoginAsync(bool useCache = true)
        {
            // The default context is set first, so even the cached path leaves a non-null context
            // for later purchase calls.
            microsoftStoreContext = StoreContext.GetDefault();
            var userInfo = GetUserCache();
            // The cache is used only when useCache is true and the entry is under 7 days old. An
            // entry updated 6.5 days ago is reused, while one updated 7 days ago forces a fresh
            // login.
            if (userInfo != null && (DateTime.Now - userInfo.UpdateDate).TotalDays < 7 && useCache)
            {

                User = userInfo;
                return Task.Run<bool>(() =>
                {
                    CurrentLoginStatus = LoginStatus.Suc;
                    return true;
                });
            }


            return GetUserLogin();
        }
    }
}
