using System;

namespace Drarinia.Core.Model
{
    /// <summary>
    /// Members carry explicit, non-contiguous numbers, so a new member needs a number not already
    /// used. 111–113 sit between 110 and 120, and 131–135 sit between 130 and 140. Declaration
    /// order does not follow numeric order: YouDaoCache (160) is declared before BaiduCache (150).
    /// Anything sorting or comparing by value will order members differently from the source.
    /// </summary>
    [Serializable]
    public enum TranslateCacheEngineType
    {
        /// <summary>
        /// Zero is the default for an unset field of this type, so it means no cache engine.
        /// </summary>
        None = 0,
        /// <summary>
        ///【U + H】缓存
        /// </summary>
        CyvatecCache = 20,

        /// <summary>
        ///【搜狗】缓存
        /// </summary>
        SogouCache = 30,

        /// <summary>
        ///【谷歌】缓存
        /// </summary>
        GoogleCache = 40,

        /// <summary>
        ///【翻译君】缓存
        /// </summary>
        FanYiJunCache = 50,

        /// <summary>
        ///【新译通通用】缓存
        /// </summary>
        NewTranxNormalCache = 60,

        /// <summary>
        ///【新译通国际会议项目】缓存
        /// </summary>
        NewTranxInternationalProjectCache = 70,

        /// <summary>
        ///【新译通金融财经】缓存
        /// </summary>
        NewTranxFinancialCache = 80,

        /// <summary>
        ///【新译通法律合同】缓存
        /// </summary>
        NewTranxLegalContractCache = 90,

        /// <summary>
        ///【新译通专利专用】缓存
        /// </summary>
        NewTranxPatentCache = 100,

        /// <summary>
        ///【新译通生物医药】缓存
        /// </summary>
        NewTranxBiologicalMedicineCache = 110,

        /// <summary>
        ///【新译通IT-通信网络】缓存
        /// </summary>
        NewTranxItCommunicationCache = 111,

        /// <summary>
        ///【新译通出行口语】缓存
        /// </summary>
        NewTranxTravelingSpokenLanguageCache = 112,

        /// <summary>
        ///【新译通新闻媒体】缓存
        /// </summary>
        NewTranxNewsMediaCache = 113,

        /// <summary>
        ///【MT】缓存
        /// </summary>
        MtCache = 120,
        /// <summary>
        /// 【ATMAN医疗】缓存
        /// </summary>
        AtmanMedicalCache = 130,
        /// <summary>
        /// 【ATMAN政治】缓存
        /// </summary>
        AtmanPoliticalCache = 131,
        /// <summary>
        /// 【ATMAN法律】缓存
        /// </summary>
        AtmanLawCache = 132,
        /// <summary>
        /// 【ATMAN电力】缓存
        /// </summary>
        AtmanPatentElectricalCache = 133,
        /// <summary>
        /// 【ATMAN科技】缓存
        /// </summary>
        AtmanTechnologyCache = 134,
        /// <summary>
        /// 【ATMAN金融】缓存
        /// </summary>
        AtmanFinanceCache = 135,
        /// <summary>
        /// 【小牛】缓存
        /// </summary>
        NiuCache = 140,
		/// <summary>
		/// 【有道】缓存
		/// </summary>
		YouDaoCache =160,
        /// <summary>
        /// 【百度】缓存
        /// </summary>
        BaiduCache = 150,
        /// <summary>
        /// 【BING】缓存
        /// </summary>
        BingCache = 170,
        /// <summary>
        /// 【Papago】缓存
        /// </summary>
        PapagoCache = 180,
        }
}
