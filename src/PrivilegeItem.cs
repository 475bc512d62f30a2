/*
 * Describes one purchasable privilege: numeric and display price, currency unit, key, title and
 * VIP type. CompareTo orders items by DigitalPrice from highest to lowest.
 */
using System;

namespace EasyPay
{
    public class PrivilegeItem:IComparable
    {
        public double DigitalPrice { get; set; }
        /// <summary>
        /// Compares y against this, the reverse of the usual order. A null y, or one that is not a
        /// PrivilegeItem, counts as price 0. For example, an item priced 5 compared with null gives
        /// 0.CompareTo(5) = -1, so the priced item sorts first.
        /// </summary>
        public int CompareTo(object y)
        {
            var xValue = this.DigitalPrice;
            double yValue = 0;
            if (y!=null)
            {
                var yy = y as PrivilegeItem;
                if (yy != null)
                {
                    yValue = yy.DigitalPrice;
                }
            }
            return yValue.CompareTo(xValue);
        }


        /// <summary>
        /// 货币单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 权限Key，风火轮编码
        /// </summary>
        public string Key { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// 价格显示
        /// </summary>
        public string Price { get; set; }


        public int? VIPType { get; set; }


        /// <summary>
        /// 入口，用于统计
        /// </summary>
        public string purchaseSource { get; set; }
    }
}
