using System;
using System.ComponentModel;

namespace Drarinia.Core.Model
{
	public enum OrgType
	{
		//个人团队
		SelfEmployed = 0x1000,
		//企业
		Company = 0x1001,

		//不标准
		NoNormal = 0x11000
	}
	/// <summary>
	/// Manager is the only value IsManager treats as a manager.
	/// </summary>
	public enum UserType
	{
		User = 0,
		//经理人
		Manager = 6,
		//游客
		Guest = 9,
		PersonalUser = 10
	}
	public enum ResBusinessType
	{
		//客户端登录
		ClientLogin = 0,
		//网页端翻译
		WebTranslate = 1
	}

	public enum UsageMode
	{
		Normal = 0,
		Test = 1
	}

	/// <summary>
	/// 行业类型(0:标准版 10:金融财经版 20:法律合同版 30:国际工程版 40:生物医药版)
	/// 专门业务类型(60:专利 70:维吾尔语 80:藏语)
	/// </summary>
	public enum DomainType
	{
		[Description("标准版")]
		Normal = 0,
		[Description("金融财经版")]
		Financial = 10,
		[Description("法律合同版")]
		LegalContract = 20,
		[Description("国际工程版")]
		InternationalProject = 30,
		[Description("生物医药版")]
		BiologicalMedicine = 40,
		/// <summary>
		/// Values from 60 up are specialised business types rather than industry editions.
		/// </summary>
		[Description("专利")]
		Patent = 60,
		[Description("维语")]
		Ug = 70,
		[Description("藏语")]
		Bo = 80,
		谷歌专用 = 90,
		General = 100,
		Medical = 110,
		Finance = 120,
		Pharmaceuticals = 130,
		Legal = 140,
		盈康Ug = 150,
		BI = 160,
		H0 = 170,
		VOC = 180,
		LandAndEms = 190,
		UG = 200,
		BO = 210,
		IN = 220,
		Pay = 230,
		BuildingInfra = 240,
		JapaneseMedical = 250,
		KoreanMedical = 260,
		ITComputer = 270,
		Chemical = 280,
		Sports = 290,
		Economic = 300,
		Philosophy = 310,
		Law = 320,
	}
	/// <summary>
	/// 转换方式
	/// </summary>
	public enum PdfConvertMode
	{
		/// <summary>
		/// （默认转换方式），直接从版面中函析结构化内容。
		/// 提取效率、文字识别错误率、废弃垃圾字符等指标为该模式下最优；
		/// 很好的处理连续可编辑文本的提取。
		/// 能保留绝大部分坐标位移、字符、图片、表格等；字体度中等。 
		/// </summary>
		Flowing = 0,
		/// <summary>
		/// 图片形式的PDF，文本基本均在图片上，无可编辑文本；
		/// 必须使用OCR技术，提取PDF里的图片，再将图片上的文字还原；
		/// 能精确的还原版面中有坐标位移的文字，比如版面中有空格、竖排文字等；
		/// 能保留绝大部分字符、图片；准确的还原图片的坐标位置；
		/// 能很好的处理字之间有空格、高亮等特殊格式；能很好的保留字体
		/// </summary>
		Exact = 1,
		/// <summary>
		/// 解析出文字块，以行为单位，特别适合有一定的规律的PDF文件以及批量处理；
		/// 这种转换模式特别适合有规律地每隔几页面提取特定页，把电子书的章节或书中关键信息提取出来，功能上更精准高效
		/// </summary>
		Continuous = 2
	}
	/// <summary>
	/// 输出类型
	/// </summary>
	public enum PdfConvertType
	{
		/// <summary>
		/// Later members take implicit values 1, 2 and 3, so inserting a member shifts every stored
		/// value after it.
		/// </summary>
		Docx = 0,
		Xlsx,
		Pptx,
		Jpeg
	}
	public enum PhoneZoneCode
	{
		//中国
		China = 86,
		//韩国
		SouthKorea = 82
	}

	/// <summary>
	/// 客户注册信息审批状态
	/// (0:待审、1:拒绝、9:审核通过)
	/// </summary>
	public enum CustomerApproveState
	{
		/// <summary>
		/// Pass is 9, not 2, so ordering comparisons between states must not assume consecutive
		/// values.
		/// </summary>
		[Description("待审")]
		Wait = 0,
		[Description("拒绝")]
		Reject = 1,
		[Description("审核通过")]
		Pass = 9
	}

	/// <summary>
	/// 文件类型(0:Pdf;10:Txt;20:Docx文档;30:Xlsx表格;40:Pptx演示文稿;50:Odt;60:图片文件;70Html网页文件)
	/// </summary>
	[Serializable]
	public enum FileType
	{
		/// <summary>
		/// Pdf文件
		/// </summary>
		Pdf=0,
		/// <summary>
		/// Txt文本文件
		/// </summary>
		Txt = 10,
		/// <summary>
		/// docx 文档文件
		/// </summary>
		Docx = 20,
		/// <summary>
		/// xlsx 表格文件
		/// </summary>
		Xlsx = 30,
		/// <summary>
		/// pptx 演示文稿
		/// </summary>
		Pptx = 40,
		/// <summary>
		/// odt格式定义的一套用于文化用途的可编辑文档格式。
		/// </summary>
		Odt = 50,
		/// <summary>
		/// 图片文件。*.jpg/*.png/*.bmp/*.jpeg/*.tif/*.tiff
		/// </summary>
		Image = 60,
		/// <summary>
		/// Html网页文件
		/// </summary>
		Html = 70,
		Word = Docx,
		Excel = Xlsx,
		PowerPoint = Pptx,
		PPT = Pptx,
		Ppt = Pptx,
		OpenDocument = Odt
	}

	/// <summary>
	/// 语言类型: the member names are the language codes that flags and tags carry.
	/// </summary>
	[Serializable]
	public enum LanguageType
	{
		undefine = 0,
		zs,
		en,
		ko,
		ug,
		bo,
		mn,
		ii,
		EN,
		inter_EN
	}

	/// <summary>
	/// 翻译引擎类型, the engine family of TranslateCacheEngineType.
	/// </summary>
	[Serializable]
	public enum TranslateEngineType
	{
		Undefined = 0,
		Cyvatec = 20,
		Sogou = 30,
		Google = 40,
		FanYiJun = 50,
		NewTranx = 60,
		Mt = 120,
		Atman = 130,
		Niu = 140,
		Baidu = 150,
		YouDao = 160,
		Bing = 170,
		Papago = 180
	}

	/// <summary>
	/// PDF或图片翻译后的目标文件类型
	/// </summary>
	public enum TgtFileTypeForPdfOrImage
	{
		None = 0,
		Word,
		Ppt,
		Excel
	}

	public enum TranslateTemplateType
	{
		ImageType,
		PdfType
	}

	[Flags]
	public enum PdfFixSettings
	{
		None = 0
	}

	public enum DongleType
	{
	}

	public enum ConsumptionType
	{
	}
}
