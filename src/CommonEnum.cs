/*
 * Enumerations for orders, goods, printers and store data; the [Flags] ones define single bits
 * plus named masks, and members without explicit values are numbered from zero in declaration
 * order, so inserting one shifts all later values.
 */
using System;
using System.ComponentModel;

namespace Altetro.TagPrint
{
    #region enum
    public enum EntityType
    {
        Store,
        Good,
        GoodFormat,
        Desk,
        Staff,
        Order,
        User,
        Coupon
    }
    public enum OrderSource
    {
        /// <summary>
        /// OrderSource and StoreOrderStatus are read from JSON payloads; Json.NET accepts either
        /// the member name or its number, so these numbers must match the sender's.
        /// </summary>
        None = 0,
        Out = 1,
        Scan = 2,
        Cachier = 3,
    }
    public enum LoggerType
    {
        None = 0,
        CreateGood = 1,
        UpdateGood = 2,
        DeleteGood = 3,
        UpGood = 4,
        DownGood = 5,
        CopyGood = 6
    }
    /// <summary>
    /// GoodType starts at 1, so the default value 0 of an unset field names no member.
    /// </summary>
    public enum GoodType
    {
        /// <summary>
        /// 普通商品
        /// </summary>
        Normal = 1,
        /// <summary>
        /// 组合商品
        /// </summary>
        SetMeal = 2
    }
    public enum Gender
    {
        Male = 1,
        Female = 2
    }
    /// <summary>
    /// 商品状态
    /// </summary>
    public enum GoodStatus
    {
        /// <summary>
        /// a)	上架
        /// </summary>
        Up = 0,

        /// <summary>
        /// b)	下架
        /// </summary>
        Down = 1
    }
    /// <summary>
    /// 商品适用范围
    /// </summary>
    [Flags]
    public enum GoodScope
    {
        /// <summary>
        /// 外卖
        /// </summary>
        Out = 1,

        /// <summary>
        /// 堂食
        /// </summary>
        In = 2
    }
    /// <summary>
    /// All is 3, the union of the two single bits.
    /// </summary>
    [Flags]
    public enum PrintMethod
    {
        Reception = 1,
        Background = 2,
        All = 3
    }

    public enum DataDicGroup
    {
        GoodCategory,
        GoodAttribute,
        GoodTags,
        DeskCategory,
        MealCost,
        StorePayment,
        StoreTime,
        Stall,
        TagPrint
    }
    public enum StoreType
    {
        Normal = 1,
        Linkage = 2
    }
    /// <summary>
    /// StaffPost bits may be combined, so a staff member who is both Waiter and Cashier holds 6.
    /// </summary>
    [Flags]
    public enum StaffPost
    {
        Manager = 1,
        Waiter = 2,
        Cashier=4,
        Cooker=8
    }
    /// <summary>
    /// Composite masks: Finish is 12, Valid 14, Invalid 113 and Unfinish 67; test a status against
    /// one with a bitwise AND, since no single status equals a mask.
    /// </summary>
    [Flags]
    public enum StoreOrderStatus
    {
        Ordering = 1,
        Eating = 2,
        Settled = 4,
        UnSettled = 8,
        Cancel = 16,
        Refunded = 32,
        Submit = 64,
        Finish = Settled | UnSettled,
        Valid = Eating | Finish,
        Invalid = Ordering | Cancel | Refunded | Submit,
        Unfinish = Ordering | Eating | Submit
    }

    /// <summary>
    /// Single bits run from 1 to 64; the last six members are masks, for example CanReturn is 10
    /// (Ordered plus Added).
    /// </summary>
    [Flags]
    public enum StoreOrderGoodStatus
    {
        Ordering = 1,
        Ordered = 2,
        Adding = 4,
        Added = 8,
        Returned = 16,
        UserOrdered = 32,
        UserAdded = 64,
        Cumulative = Ordering | Adding,
        CanReturn = Ordered | Added,
        /// <summary>
        /// Statistic is declared further down but may be used here; the result is 59, combining
        /// Ordering, UserOrdered and the three Statistic bits.
        /// </summary>
        SettlementVisible = Ordering | Statistic | UserOrdered,
        AddingVisible = Adding | UserAdded,
        /// <summary>
        /// NoCalcAmount is 84: Returned (16) plus AddingVisible, which is Adding and UserAdded
        /// (68).
        /// </summary>
        NoCalcAmount = Returned | AddingVisible,
        Statistic = Ordered | Added | Returned,
    }

    /// <summary>
    /// DeskStatus is not a flags enum; Submit is the plain value 3, not a combination of Using and
    /// Free.
    /// </summary>
    public enum DeskStatus
    {
        None = 0,
        Using = 1,
        Free = 2,
        Submit = 3,
    }
    public enum MarketingType
    {
        Good = 1,
        FullReduce = 2
    }
    public enum PageType
    {
        OrderPage,
        ReportPage
    }

    /// <summary>
    /// Numbered 0 to 7 by position; each Description holds the display label for the activity kind
    /// read into StoreOrderActivityDto.Type.
    /// </summary>
    public enum OrderActivityType
    {
        [Description("未定义")]
        None,
        [Description("新客立减")]
        NewCustom,
        [Description("满减")]
        FullReduce,
        [Description("优惠券")]
        Coupon,
        [Description("商品折扣")]
        GoodDiscount,
        [Description("订单折扣")]
        OrderDiscount,
        [Description("整单立减")]
        OrderPreferential,

        [Description("商品券")]
        Good
    }

    /// <summary>
    /// 快速打印类型
    /// </summary>
    public enum PrintMode
    {
        /// <summary>
        /// 点菜单打印
        /// </summary>
        [Description("点菜单")]
        PreOrder = 0,
        /// <summary>
        /// 结算单打印
        /// </summary>
        [Description("结算单")]
        Payment = 1,
        /// <summary>
        /// 加菜单打印
        /// </summary>
        [Description("加菜单")]
        Add = 2,
        /// <summary>
        /// 退菜单打印
        /// </summary>
        [Description("退菜单")]
        Return = 3,
        /// <summary>
        /// 补打
        /// </summary>
        [Description("补打")]
        Repeat = 4,
        /// <summary>
        /// 外卖单打印
        /// </summary>
        [Description("外卖单")]
        TakeOut = 5
    }
    public enum PrinterMode
    {
        None = 0,
        Good = 1,
        Part = 2,
        Order = 3
    }

    public enum PrinterStatus
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal = 0,
        /// <summary>
        /// 停用
        /// </summary>
        Stop = 1
    }

    public enum PrinterType
    {
        /// <summary>
        /// 小票前台
        /// </summary>
        Front = 0,
        /// <summary>
        /// 小票后台
        /// </summary>
        Behind = 1
    }
    /// <summary>
    /// Same bit values as GoodScope, so a value of 3 means both scopes.
    /// </summary>
    [Flags]
    public enum PrinterScope
    {
        /// <summary>
        /// 外卖
        /// </summary>
        Out = 1,
        /// <summary>
        /// 堂食
        /// </summary>
        In = 2
    }
    public enum PrinterFormat
    {
        M58 = 1,
        M80 = 2
    }
    /// <summary>
    /// 客户端配置参数类型
    /// </summary>
    public enum ClientSettingType
    {
        /// <summary>
        /// 门店标识
        /// </summary>
        StoreId,
        /// <summary>
        /// 数据上下文
        /// </summary>
        DataContext
    }
    public enum XProcessNotifyType
    {
        /// <summary>
        /// 商品变更
        /// </summary>
        GoodChange,
        /// <summary>
        /// 订单提交
        /// </summary>
        OrderSubmit
    }
    public enum XProcessNotifySource
    {
        /// <summary>
        /// 客户端
        /// </summary>
        Client,
        /// <summary>
        /// 服务
        /// </summary>
        Service
    }
    #endregion
}
