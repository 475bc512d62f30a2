/*
 * Picks Store product ids for a price A/B test by user role and turns a Store product's extended
 * JSON into a PrivilegeItem. GetPriceABTestProduct filters products through the role's id list and
 * hands matches to configPrivilegeItem, which reads the list price and billing period.
 */
using EasyPay.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.Services.Store;

namespace EasyPay.Tool
{
    class PayPriceHelp
    {
        private static List<string> abTestPriceList = null;
        public static List<string> AbTestPriceList
        {
            get
            {
                // An empty role or role "a" selects the first list; any other role selects the
                // second.
                if (string.IsNullOrEmpty(UserAccountHelper.UsetRole) || UserAccountHelper.UsetRole == "a")
                {

                    return new List<string>() { "9PDZ6DJTN3FX", "9N0KL5CQPMK1", "9P2PJ9G7ZZW4" };
                }
                //价格
                return new List<string>() { "9PDZ6DJTN3FX", "9NM6WHWZG50R", "9NDPWTD6HD5R" };
            }
            set
            {
                abTestPriceList = value;
            }
        }

        /// <summary>
        /// Returns null for any product whose ProductId is not in the current role's list.
        /// </summary>
        public static PrivilegeItem GetPriceABTestProduct(StoreProduct product)
        {
            var maps = Windows.Data.Json.JsonObject.Parse(product.ExtendedJsonData);

            var testList = CurrentABTestPriceByRole();
            var curr = maps["ProductId"].GetString();
            if (testList.Contains(curr))
            {
                return configPrivilegeItem(product);
            }
            return null;
         }

        public static List<string> CurrentABTestPriceByRole()
        {
            if (string.IsNullOrEmpty(UserAccountHelper.UsetRole) || UserAccountHelper.UsetRole == "a")
            {
                //新－永久，用a列
                return new List<string>() { "9PDZ6DJTN3FX", "9N0KL5CQPMK1", "9P2PJ9G7ZZW4" };
            }
            //价格
            //旧－永久,用b列
            return new List<string>() { "9N5QHNR3D4NH", "9NM6WHWZG50R", "9NDPWTD6HD5R" };
        }

        public static PrivilegeItem configPrivilegeItem(StoreProduct product, bool isDefault = true)
        {
            //得到产品的约束
            var jsonInfos = Windows.Data.Json.JsonObject.Parse(product.ExtendedJsonData);
            // Only the first SKU availability and its first availability are read; DigitalPrice is
            // the numeric ListPrice, while Price below is the Store's formatted text.
            var maps = jsonInfos["DisplaySkuAvailabilities"].GetArray()[0].GetObject();
            var listprice = maps["Availabilities"].GetArray()[0].GetObject();
            var digitalPrice = listprice["OrderManagementData"].GetObject()["Price"].GetObject()["ListPrice"].GetNumber();

            var sku = maps["Sku"].GetObject();
            // VIPType counts months: Year gives 12, Quarter 3, Month 1, any other unit stays 0,
            // and no recurrence policy gives 13 for a permanent item.
            int type = 0;
            //"3月"和"1年"-》循环这个
            if (sku["RecurrencePolicy"].ValueType != Windows.Data.Json.JsonValueType.Null)
            {
                var durationType = sku["RecurrencePolicy"].GetObject()["Duration"].GetObject()["UnitType"].GetString();
                if (durationType == "Year") { type = 12; }
                if (durationType == "Month") { type = 1; }
                if (durationType == "Quarter") { type = 3; }
            }
            else
            {
                //永久
                type = 13;
            }
            // Key is the StoreId and Unit is the currency code.
            return new PrivilegeItem()
            {
                Key = product.StoreId,
                Price = product.Price.FormattedPrice,
                Title = product.Title,
                Unit = product.Price.CurrencyCode,
                DigitalPrice = digitalPrice,
                VIPType = type
            };
        }
    }
}
