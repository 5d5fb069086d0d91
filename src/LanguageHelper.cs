using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Melvenor.ScanApp.Ex
{
    /// <summary>
    /// Holds every on-screen text and message as a public field. The initial values are the
    /// built-in texts, and they stay in use for any field the language file does not supply.
    /// </summary>
    public class LanguageHelper
    {
        /// <summary>
        /// 系统名称
        /// </summary>
        public string Title = "星河扫描软件";
        /// <summary>
        /// 菜单栏-文件
        /// </summary>
        public string File = "文件";
        /// <summary>
        /// 菜单栏-操作
        /// </summary>
        public string Operate = "操作";
        /// <summary>
        /// 菜单栏-设置
        /// </summary>
        public string Config = "设置";
        /// <summary>
        /// 菜单栏-帮助
        /// </summary>
        public string Help = "帮助";

        /// <summary>
        /// 保存
        /// </summary>
        public string Save = "保存";

        /// <summary>
        /// 另存为
        /// </summary>
        public string SaveAs = "另存为";

        /// <summary>
        /// 关闭
        /// </summary>
        public string Close = "关闭";

        /// <summary>
        /// 扫描
        /// </summary>
        public string Scan = "扫描";

        /// <summary>
        /// 预览
        /// </summary>
        public string Preview = "预览";

        /// <summary>
        /// 导入
        /// </summary>
        public string Import = "导入";

        /// <summary>
        /// 导出
        /// </summary>
        public string Export = "导出";

        /// <summary>
        /// 恢复默认
        /// </summary>
        public string SetDefault = "恢复默认";

        /// <summary>
        /// 打开
        /// </summary>
        public string Open = "打开";

        /// <summary>
        /// 关于
        /// </summary>
        public string About = "关于";

        /// <summary>
        /// 左转90°
        /// </summary>
        public string TurnLeft = "左转90°";

        /// <summary>
        /// 右转90°
        /// </summary>
        public string TurnRight = "右转90°";

        /// <summary>
        /// 删除
        /// </summary>
        public string Delete = "删除";

        /// <summary>
        /// 剪裁
        /// </summary>
        public string Cut = "剪切";

        /// <summary>
        /// 缩小
        /// </summary>
        public string ZoomOut = "缩小";

        /// <summary>
        /// 放大
        /// </summary>
        public string ZoomIn = "放大";

        /// <summary>
        /// 原图
        /// </summary>
        public string OriginalImg = "原图";

        /// <summary>
        /// 适屏
        /// </summary>
        public string SuitScreen = "适屏";

        /// <summary>
        /// 上一页
        /// </summary>
        public string PageUp = "上一页";

        /// <summary>
        /// 下一页
        /// </summary>
        public string PageDown = "下一页";

        /// <summary>
        /// 打开目录
        /// </summary>
        public string OpenCatalog = "打开目录";

        /// <summary>
        /// 输出设置
        /// </summary>
        public string OutputSetting = "输出设置";

        /// <summary>
        /// 文件夹路径
        /// </summary>
        public string FolderPath = "文件夹路径";

        /// <summary>
        /// 选择目录
        /// </summary>
        public string ChooseCatalog = "选择目录";

        /// <summary>
        /// 邮件地址
        /// </summary>
        public string MailAddress = "邮件地址";

        /// <summary>
        /// 图片处理方式
        /// </summary>
        public string ImgProcessPattern = "图片处理方式";

        /// <summary>
        /// 文件夹
        /// </summary>
        public string Folder = "文件夹";

        /// <summary>
        /// 邮件
        /// </summary>
        public string Mail = "邮件";

        /// <summary>
        /// 基本设置
        /// </summary>
        public string BasicConfig = "基本设置";

        /// <summary>
        /// 高级设置
        /// </summary>
        public string AdvancedConfig = "高级设置";

        /// <summary>
        /// 扫描文件的存储格式
        /// </summary>
        public string StorageFormat = "扫描文件的存储格式";

        /// <summary>
        /// 扫描模式
        /// </summary>
        public string ScanPattern = "扫描模式";

        /// <summary>
        /// 平板
        /// </summary>
        public string Flatbed = "平板";

        /// <summary>
        /// ADF 单面
        /// </summary>
        public string ADFSimplex = "ADF 单面";

        /// <summary>
        /// ADF 双面
        /// </summary>
        public string ADFDuplex = "ADF 双面";

        /// <summary>
        /// 色彩模式
        /// </summary>
        public string ColorPattern = "色彩模式";

        /// <summary>
        /// 真彩色
        /// </summary>
        public string TrueColor = "真彩色";

        /// <summary>
        /// 灰度
        /// </summary>
        public string GrayScale = "灰度";

        /// <summary>
        /// 黑白
        /// </summary>
        public string BlackandWhite = "黑白";

        /// <summary>
        /// 分辨率
        /// </summary>
        public string Resolution = "分辨率";

        /// <summary>
        /// 扫描区域
        /// </summary>
        public string ScanArea = "扫描区域";
        /// <summary>
        /// 全稿台
        /// </summary>
        public string FullDraft = "全稿台";
        /// <summary>
        /// 自定义
        /// </summary>
        public string Custom = "自定义";
        /// <summary>
        /// 自定义范围
        /// </summary>
        public string CustomRange = "自定义范围";

        /// <summary>
        /// 英寸
        /// </summary>
        public string Inch = "英寸";

        /// <summary>
        /// 图像处理
        /// </summary>
        public string ImgProcess = "图像处理";

        /// <summary>
        /// 去网纹
        /// </summary>
        public string Descreen = "去网纹";

        /// <summary>
        /// 开
        /// </summary>
        public string TurnOn = "开";

        /// <summary>
        /// 关
        /// </summary>
        public string TurnOff = "关";

        /// <summary>
        /// 旋转
        /// </summary>
        public string Rotate = "旋转";

        /// <summary>
        /// 图像调整
        /// </summary>
        public string ImageAdjust = " 图像调整";

        /// <summary>
        /// 亮度/对比度
        /// </summary>
        public string LightenessContrastRatio = "亮度/对比度";

        /// <summary>
        /// 亮度
        /// </summary>
        public string Lighteness = "亮度";

        /// <summary>
        /// 对比度
        /// </summary>
        public string ContrastRatio = "对比度";
        /// <summary>
        /// GAMMA/陉值
        /// </summary>
        public string GAMMAThresholdValue = "GAMMA/阀值";

        /// <summary>
        /// 陉值
        /// </summary>
        public string ThresholdValue = "阀值";

        /// <summary>
        /// 颜色修正
        /// </summary>
        public string ColorCorrection = "颜色修正";

        /// <summary>
        /// 色调
        /// </summary>
        public string Tone = "色调";

        /// <summary>
        /// 重置当前设置
        /// </summary>
        public string ResetConfig = "重置当前设置";

        /// <summary>
        /// 重置所有设置
        /// </summary>
        public string ResetAllConfig = "重置所有设置";

        /// <summary>
        /// 图片信息
        /// </summary>
        public string ImgInfo = "图片信息:";

        /// <summary>
        /// 像素
        /// </summary>
        public string Pixel = "像素";

        /// <summary>
        /// 正在处理,
        /// </summary>
        public string Processing = "正在处理";

        /// <summary>
        /// 扫描中
        /// </summary>
        public string Scanning = "扫描中...";

        /// <summary>
        /// 预览中
        /// </summary>
        public string Previewing = "预览中...";

        /// <summary>
        /// 保存中
        /// </summary>
        public string Saving = "保存中...";

        /// <summary>
        /// 发送邮件中
        /// </summary>
        public string MailSending = "发送邮件中...";

        /// <summary>
        /// 系统名称
        /// </summary>
        public string TitleHelp = "星河扫描软件(V1.0.0)";

        /// <summary>
        /// 端口
        /// </summary>
        public string Port = "端口";

        /// <summary>
        /// 使用USB端口
        /// </summary>
        public string PortUSB = "使用USB端口";

        /// <summary>
        /// 自动搜索网络扫描仪
        /// </summary>
        public string AutoSearch = "自动搜索网络扫描仪";

        /// <summary>
        /// 刷新
        /// </summary>
        public string Refresh = "刷新";

        /// <summary>
        /// 指定扫描仪主机名或IP
        /// </summary>
        public string HostOrIp = "指定扫描仪主机名或IP";

        /// <summary>
        /// 确定
        /// </summary>
        public string Confirm = "确定";

        /// <summary>
        /// 取消
        /// </summary>
        public string Cancel = "取消";

        /// <summary>
        /// 正在搜索
        /// </summary>
        public string Searching = "搜索中...";

        /// <summary>
        /// 扫描进度
        /// </summary>
        public string ScanProgress = "扫描进度";

        /// <summary>
        /// 已完成
        /// </summary>
        public string FinishPage = "已完成页数";

        /// <summary>
        /// 语言
        /// </summary>
        public string Language = "语言";

        /// <summary>
        /// 多页扫描保存为一个PDF
        /// </summary>
        public string SaveToOnePdf = "多页扫描保存为一个PDF";

        /// <summary>
        /// 提示
        /// </summary>
        public string Hint = "提示";

        /// <summary>
        /// 为了防止保存的图片占用磁盘空间，
        /// </summary>
        public string SettingFormHintMsg1 = "为了防止保存的图片占用磁盘空间，";

        /// <summary>
        /// 请您隔一段时间删除该目录下不用的图片文件。
        /// </summary>
        public string SettingFormHintMsg2 = "请您隔一段时间删除该目录下不用的图片文件。";

        /// <summary>
        /// 请填写保存文件夹地址。
        /// </summary>
        public string HintMsg01 = "请填写保存文件夹地址。";

        /// <summary>
        /// 含有非法字符，请重新输入。
        /// </summary>
        public string HintMsg02 = "含有非法字符，请重新输入。";

        /// <summary>
        /// 输出文件夹设置失败，请重新输入。
        /// </summary>
        public string HintMsg03 = "输出文件夹设置失败，请重新输入。";

        /// <summary>
        /// 请填写邮件地址。
        /// </summary>
        public string HintMsg04 = "请填写邮件地址。";

        /// <summary>
        /// 不是有效的邮件地址，请重新输入。
        /// </summary>
        public string HintMsg05 = "不是有效的邮件地址，请重新输入。";

        /// <summary>
        /// 图片改变是否要保存？
        /// </summary>
        public string HintMsg06 = "图片改变是否要保存？";

        /// <summary>
        /// 系统连续内存不足，无法进行操作。
        /// </summary>
        public string HintMsg07 = "系统连续内存不足，无法进行操作。";

        /// <summary>
        /// 保存文件时，发生错误。
        /// </summary>
        public string HintMsg08 = "保存文件时，发生错误。";

        /// <summary>
        /// 未选择剪切区域。
        /// </summary>
        public string HintMsg09 = "未选择剪切区域。";

        /// <summary>
        /// 是否要剪切？
        /// </summary>
        public string HintMsg10 = "是否要剪切？";

        /// <summary>
        /// 剪切文件时，发生错误。
        /// </summary>
        public string HintMsg11 = "剪切文件时，发生错误。";

        /// <summary>
        /// 扫描文件超过20M，不能保存为邮件附件。
        /// </summary>
        public string HintMsg12 = "扫描文件超过20M，不能保存为邮件附件。";

        /// <summary>
        /// 请确认是否已安装Outlook邮件客户端。
        /// </summary>
        public string HintMsg13 = "请确认是否已安装Outlook邮件客户端。";

        /// <summary>
        /// 该功能不支持。
        /// </summary>
        public string HintMsg14 = "该功能不支持。";

        /// <summary>
        /// 是否要删除？
        /// </summary>
        public string HintMsg15 = "是否要删除？";

        /// <summary>
        /// ADF扫描方式不支持预览。
        /// </summary>
        public string HintMsg16 = "ADF扫描方式不支持预览。";

        /// <summary>
        /// 保存图片时发生错误。
        /// </summary>
        public string HintMsg17 = "保存图片时发生错误。";

        /// <summary>
        /// 自定义尺寸输入格式错误。
        /// </summary>
        public string HintMsg18 = "自定义尺寸输入格式错误。";

        /// <summary>
        /// 自定义尺寸输入超出有效范围，有效范围（最小值：1×1英寸；最大值：8.5×11.7英寸）。
        /// </summary>
        public string HintMsg19 = "自定义尺寸输入超出有效范围，有效范围（最小值：1×1英寸；最大值：8.5×11.7英寸）。";

        /// <summary>
        /// 没有设置扫描文件保存文件夹位置。
        /// </summary>
        public string HintMsg20 = "没有设置扫描文件保存文件夹位置。";

        /// <summary>
        /// 没有设置扫描文件发送邮件地址。
        /// </summary>
        public string HintMsg21 = "没有设置扫描文件发送邮件地址。";

        /// <summary>
        /// 扫描仪连接中断。
        /// </summary>
        public string HintMsg22 = "扫描仪连接中断。";

        /// <summary>
        /// 接收数据超时。
        /// </summary>
        public string HintMsg23 = "接收数据超时。";

        /// <summary>
        /// 扫描数据不正确。
        /// </summary>
        public string HintMsg24 = "扫描数据不正确。";

        /// <summary>
        /// 扫描数据传输失败。
        /// </summary>
        public string HintMsg25 = " 扫描数据传输失败。";

        /// <summary>
        /// 发生内部未知错误。
        /// </summary>
        public string HintMsg26 = "发生内部未知错误。";

        /// <summary>
        /// 没有找到Twain数据源。
        /// </summary>
        public string HintMsg27 = "没有找到Twain数据源。";

        /// <summary>
        /// 扫描过程被取消或者被中断。
        /// </summary>
        public string HintMsg28 = "扫描过程被取消或者被中断。";

        /// <summary>
        /// 打开扫描仪驱动失败。
        /// </summary>
        public string HintMsg29 = "打开扫描仪驱动失败。";

        /// <summary>
        /// 扫描仪驱动未找到。
        /// </summary>
        public string HintMsg30 = "扫描仪驱动未找到。";

        /// <summary>
        /// 是否插入到同一文件？如果选否，将生成一个新文件。
        /// </summary>
        public string HintMsg31 = "是否插入到同一文件？如果选否，将生成一个新文件。";

        /// <summary>
        /// 未检测到网络扫描仪。
        /// </summary>
        public string HintMsg32 = "未检测到网络扫描仪。";

        /// <summary>
        /// 扫描仪进纸导板上没有纸。
        /// </summary>
        public string HintMsg33 = "扫描仪进纸导板上没有纸。";

        /// <summary>
        /// 扫描仪输稿器卡纸。
        /// </summary>
        public string HintMsg34 = "扫描仪输稿器卡纸。";

        /// <summary>
        /// 扫描仪输稿器盖板打开。
        /// </summary>
        public string HintMsg35 = "扫描仪输稿器盖板打开。";

        /// <summary>
        /// ADF扫描方式不支持1200DPI。
        /// </summary>
        public string HintMsg36 = "ADF扫描方式不支持1200DPI。";

        /// <summary>
        /// Maps element name to text and is filled by XmlLoad. Keys are case-sensitive and must
        /// match the names BindLanguageText asks for.
        /// </summary>
        protected Dictionary<string, string> DicLanguage = new Dictionary<string, string>();
        #region 构造函数
        /// <summary>
        /// Loading errors are logged and never thrown, so an instance always exists. Loading comes
        /// before binding because binding reads only from DicLanguage.
        /// </summary>
        public LanguageHelper()
        {
            try
            {
                this.XmlLoad(Global.SystemLanguage);
                // A missing key throws part-way through. Fields bound before it keep the file's
                // text and the rest keep the built-in text, so a partly translated file gives
                // mixed languages.
                this.BindLanguageText();
            }
            catch (Exception ex)
            {
                // The stack trace and the message are joined by '#'. This logging call may also be
                // the one that creates the LogHelper instance and starts the monthly log cleanup.
                LogHelper.Init().WriteWarnLog(ex.StackTrace + "#" + ex.Message);
            }
        }
        #endregion 构造函数
        /// <summary>
        /// Reads &lt;BaseDirectory&gt;&lt;language&gt;.xml and adds each child element of the root.
        /// Entries are only added, never replaced, so calling it twice on one instance throws on
        /// the first repeated name.
        /// </summary>
        protected void XmlLoad(string language)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the file are not fetched.
            xmlDoc.XmlResolver = null;
            // BaseDirectory usually ends with a separator, so "en" gives "<app folder>\en.xml". A
            // null language gives a file named just ".xml".
            string path = AppDomain.CurrentDomain.BaseDirectory + language + ".xml";
            // A missing or malformed file throws here, before anything is added, so every field
            // keeps its built-in text.
            xmlDoc.Load(path);
            // Only the root's child elements are texts, keyed by their names; comments are not.
            foreach (XmlNode xn in xmlDoc.DocumentElement.SelectNodes("*"))
            {
                // Add rejects a repeated name, which stops the load; names added before it stay.
                DicLanguage.Add(xn.Name, xn.InnerText);
            }
        }

        /// <summary>
        /// Copies file texts onto the fields. Each name must exist in DicLanguage and match the
        /// field name exactly. A new text needs a field with a built-in value, a line here, and an
        /// element in every language file.
        /// </summary>
        public void BindLanguageText()
        {
            #region 主界面显示文字

            // The order of these assignments decides which fields are already translated when a
            // missing key stops the method.
            this.Title = DicLanguage["Title"];
            this.File = DicLanguage["File"];
            this.Operate = DicLanguage["Operate"];
            this.Config = DicLanguage["Config"];
            this.Help = DicLanguage["Help"];

            this.Save = DicLanguage["Save"];
            this.SaveAs = DicLanguage["SaveAs"];
            this.Close = DicLanguage["Close"];

            this.Scan = DicLanguage["Scan"];
            this.Preview = DicLanguage["Preview"];
            this.Import = DicLanguage["Import"];
            this.Export = DicLanguage["Export"];
            this.SetDefault = DicLanguage["SetDefault"];
            this.Open = DicLanguage["Open"];
            this.About = DicLanguage["About"];
            this.TurnLeft = DicLanguage["TurnLeft"];
            this.TurnRight = DicLanguage["TurnRight"];
            this.Delete = DicLanguage["Delete"];
            this.Cut = DicLanguage["Cut"];
            this.ZoomOut = DicLanguage["ZoomOut"];
            this.ZoomIn = DicLanguage["ZoomIn"];
            this.OriginalImg = DicLanguage["OriginalImg"];
            this.SuitScreen = DicLanguage["SuitScreen"];

            this.PageUp = DicLanguage["PageUp"];
            this.PageDown = DicLanguage["PageDown"];

            this.OpenCatalog = DicLanguage["OpenCatalog"];
            this.OutputSetting = DicLanguage["OutputSetting"];
            this.FolderPath = DicLanguage["FolderPath"];
            this.ChooseCatalog = DicLanguage["ChooseCatalog"];
            this.MailAddress = DicLanguage["MailAddress"];
            this.ImgProcessPattern = DicLanguage["ImgProcessPattern"];
            this.Folder = DicLanguage["Folder"];
            this.Mail = DicLanguage["Mail"];

            this.BasicConfig = DicLanguage["BasicConfig"];
            this.AdvancedConfig = DicLanguage["AdvancedConfig"];

            this.StorageFormat = DicLanguage["StorageFormat"];
            this.ScanPattern = DicLanguage["ScanPattern"];
            this.Flatbed = DicLanguage["Flatbed"];
            this.ADFSimplex = DicLanguage["ADFSimplex"];
            this.ADFDuplex = DicLanguage["ADFDuplex"];
            this.ColorPattern = DicLanguage["ColorPattern"];
            this.TrueColor = DicLanguage["TrueColor"];
            this.GrayScale = DicLanguage["GrayScale"];
            this.BlackandWhite = DicLanguage["BlackandWhite"];
            this.Resolution = DicLanguage["Resolution"];
            this.ScanArea = DicLanguage["ScanArea"];

            this.FullDraft = DicLanguage["FullDraft"];
            this.Custom = DicLanguage["Custom"];
            this.CustomRange = DicLanguage["CustomRange"];
            this.Inch = DicLanguage["Inch"];
            this.ImgProcess = DicLanguage["ImgProcess"];
            this.Descreen = DicLanguage["Descreen"];
            this.TurnOn = DicLanguage["TurnOn"];
            this.TurnOff = DicLanguage["TurnOff"];
            this.Rotate = DicLanguage["Rotate"];
            this.ImageAdjust = DicLanguage["ImageAdjust"];

            this.LightenessContrastRatio = DicLanguage["LightenessContrastRatio"];
            this.Lighteness = DicLanguage["Lighteness"];
            this.ContrastRatio = DicLanguage["ContrastRatio"];

            this.GAMMAThresholdValue = DicLanguage["GAMMAThresholdValue"];
            this.ThresholdValue = DicLanguage["ThresholdValue"];
            this.ColorCorrection = DicLanguage["ColorCorrection"];
            this.Tone = DicLanguage["Tone"];
            this.ResetConfig = DicLanguage["ResetConfig"];
            this.ResetAllConfig = DicLanguage["ResetAllConfig"];
            this.ImgInfo = DicLanguage["ImgInfo"];
            this.Pixel = DicLanguage["Pixel"];
            this.Processing = DicLanguage["Processing"];
            this.Scanning = DicLanguage["Scanning"];
            this.Previewing = DicLanguage["Previewing"];
            this.Saving = DicLanguage["Saving"];
            this.MailSending = DicLanguage["MailSending"];

            this.TitleHelp = DicLanguage["TitleHelp"];

            this.Port = DicLanguage["Port"];
            this.PortUSB = DicLanguage["PortUSB"];
            this.AutoSearch = DicLanguage["AutoSearch"];
            this.Refresh = DicLanguage["Refresh"];
            this.HostOrIp = DicLanguage["HostOrIp"];
            this.Confirm = DicLanguage["Confirm"];
            this.Cancel = DicLanguage["Cancel"];
            this.Searching = DicLanguage["Searching"];
            this.ScanProgress = DicLanguage["ScanProgress"];
            this.FinishPage = DicLanguage["FinishPage"];
            this.Language = DicLanguage["Language"];

            this.SaveToOnePdf = DicLanguage["SaveToOnePdf"];


            this.Hint = DicLanguage["Hint"];

            // These two names end in one digit, unlike the HintMsg names below.
            this.SettingFormHintMsg1 = DicLanguage["SettingFormHintMsg1"];
            this.SettingFormHintMsg2 = DicLanguage["SettingFormHintMsg2"];

            // The numbered messages use two digits, so the file's elements must be named
            // HintMsg01, not HintMsg1.
            this.HintMsg01 = DicLanguage["HintMsg01"];
            this.HintMsg02 = DicLanguage["HintMsg02"];
            this.HintMsg03 = DicLanguage["HintMsg03"];
            this.HintMsg04 = DicLanguage["HintMsg04"];
            this.HintMsg05 = DicLanguage["HintMsg05"];
            this.HintMsg06 = DicLanguage["HintMsg06"];
            this.HintMsg07 = DicLanguage["HintMsg07"];
            this.HintMsg08 = DicLanguage["HintMsg08"];
            this.HintMsg09 = DicLanguage["HintMsg09"];
            this.HintMsg10 = DicLanguage["HintMsg10"];
            this.HintMsg11 = DicLanguage["HintMsg11"];
            this.HintMsg12 = DicLanguage["HintMsg12"];
            this.HintMsg13 = DicLanguage["HintMsg13"];
            this.HintMsg14 = DicLanguage["HintMsg14"];
            this.HintMsg15 = DicLanguage["HintMsg15"];
            this.HintMsg16 = DicLanguage["HintMsg16"];
            this.HintMsg17 = DicLanguage["HintMsg17"];
            this.HintMsg18 = DicLanguage["HintMsg18"];
            this.HintMsg19 = DicLanguage["HintMsg19"];
            this.HintMsg20 = DicLanguage["HintMsg20"];
            this.HintMsg21 = DicLanguage["HintMsg21"];
            this.HintMsg22 = DicLanguage["HintMsg22"];
            this.HintMsg23 = DicLanguage["HintMsg23"];
            this.HintMsg24 = DicLanguage["HintMsg24"];
            this.HintMsg25 = DicLanguage["HintMsg25"];
            this.HintMsg26 = DicLanguage["HintMsg26"];
            this.HintMsg27 = DicLanguage["HintMsg27"];
            this.HintMsg28 = DicLanguage["HintMsg28"];
            this.HintMsg29 = DicLanguage["HintMsg29"];
            this.HintMsg30 = DicLanguage["HintMsg30"];
            this.HintMsg31 = DicLanguage["HintMsg31"];
            this.HintMsg32 = DicLanguage["HintMsg32"];
            this.HintMsg33 = DicLanguage["HintMsg33"];
            this.HintMsg34 = DicLanguage["HintMsg34"];
            this.HintMsg35 = DicLanguage["HintMsg35"];
            this.HintMsg36 = DicLanguage["HintMsg36"];
            #endregion 主界面显示文字
        }
    }
}
