/*
 * Reads and writes settings in one INI file through the Windows private-profile API and exposes
 * each setting as a property grouped by section: database, export, design, help, interface, data
 * sync, cloud render, PM and KJL. Every single value is read through ReadValue, which calls
 * GetPrivateProfileString on the path given to the constructor. ReadSection first lists a
 * section's key names with the byte-buffer call, then reads each value through ReadValue. Most
 * string properties cache the first non-empty value in a private field, while the bool?, int, bool
 * and DateTime properties read the file again on every access. WriteValue writes straight to the
 * file and updates no cached field, so a value already cached stays as it was for the life of the
 * instance.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace CaldaRen
{
    /// <summary>
    /// 操作文项目中INIFile的类
    /// </summary>
    public class IniFileOperate
    {
        /// <summary>
        /// The string fields below start as null, or as empty where initialized. Each is filled by
        /// its property on the first non-empty read. IsNullOrEmpty treats null and empty alike, so
        /// either one means "not loaded yet".
        /// </summary>
        private string versionNo; //版本号
        /// <summary>
        /// The path handed to every private-profile call. Only the constructor sets it. The API
        /// treats a name without a full path as a file in the Windows directory.
        /// </summary>
        string sPath = null;//INI文件名
        string accessDBName;
        /// <summary>
        /// Filled lazily by Sqllitedbname from SQLITE/DBName. SqlliteRefreshoModel reads the same
        /// section under a different key.
        /// </summary>
        string sqllitedbname;//sqllite 文件名
        string sqlliteRefreshoModel;// 用于刷新线型

        /// <summary>
        /// Starts as an empty collection rather than null, so the first ReadSectionERP access loads
        /// it. The getter replaces it only while it still holds no entries.
        /// </summary>
        System.Collections.Specialized.NameValueCollection readSectionERP = new System.Collections.Specialized.NameValueCollection();

        /// <summary>
        /// The DB-section fields up to dbParaKey are each loaded by their own getter. Reading one
        /// of them does not load the others.
        /// </summary>
        string dBType;//数据库类型
        string dBAddress;//数据库地址
        string dbname;//数据库名
        string dBUserName;//数据库用户
        string dBPassword;//数据库密码
        /// <summary>
        /// PDMSDB-section fields. Their keys reuse names from section DB, such as DBAddress, but
        /// they are separate entries in the file.
        /// </summary>
        string pdmsDBAddress;//PDMS数据库地址
        string pdmsDBUserName;//PDMS数据库用户名
        string pdmsDBPassword;//PDMS数据库密码
        string pdmsDBLocal;//PDMS本地数据库名称
        string pdmsDBLocalUser;//PDMS本地数据库用户名
        string pdmsDBLocalPwd;//PDMS本地数据库密码
        /// <summary>
        /// The MESMiddleDB-section fields. mesmiddleDBLocal and mesmiddleDBName come from two
        /// different keys, DBLocal and DBName.
        /// </summary>
        string mesmiddleDBLocal;//MESMiddle本地数据库名称
        string mesmiddleDBName;//MESMiddle本地数据库名称
        string mesmiddleDBLocalUser;//MESMiddle本地数据库用户名
        string mesmiddleDBLocalPwd;//MESMiddle本地数据库密码
        /// <summary>
        /// Initialized to empty rather than null. DBCategoryName still loads it on first access,
        /// because the empty check covers both.
        /// </summary>
        string dbCategoryName = "";//云端数据库名称
        string dbParaKey = "";//云端数据库参数

        /// <summary>
        /// The ProduceExport flags and format switches are kept as raw text exactly as the file
        /// holds them. Callers decide how to read values in them.
        /// </summary>
        string chestRptIsShow;//草图
        string chestMprIsShow;//草图2
        string chestBppIsShow;//bpp草图
        string chestNcIsShow;//NC
        string chestNcLNPTPIsShow;//Ncptp
        string chestNcDWDPTPIsShow;//NcDWDptp
        string chestNcZCPTPIsShow;//NcZCptp
        string chestXml;//生产表
        string belvelinExportProductData;//BelvelinEntProductData
        string chestJson;//生产表Json
        string chestCommon;//通用格式
        /// <summary>
        /// From here on, the export settings come from section ExportInfo rather than
        /// ProduceExport.
        /// </summary>
        string chestCutListFrontPanlIsExport;
        string chestCutListMaterialIsExport;
        string grooveInfoExportFormat;
        string isRotatePanleWD;
        string isUseNumberBarcode;
        string grooveMode;
        string grooveMod0Value;
        string processInfoExportFormat;
        string isHideEdgeTexture;
        string processInfoExport58;
        /// <summary>
        /// Read from ExportInfo, not from the ERP section that ReadSectionERP loads.
        /// </summary>
        string erpIsBackupIPD;//erp保存ipd文件
        string fileNameRule;
        string upLoadIPDSMBUrl;
        string cadExportNameFormat;
        string processExportNameFormat;
        string isPreparePackage;
        string preparePackageURI;
        string isWardrobeUseCabinetDoor;
        string isDesignArea;
        /// <summary>
        /// The Design-section fields up to isClearProductData are cached text, and so is
        /// isLockDowelPlankType.
        /// </summary>
        string isWardrobePriceSystem;//衣柜、橱柜使用不同厚度柜身板价格系统
        string isCabinetUseWardrobePriceSystem;//橱柜使用衣柜价格系统
        string lChestLeftDepth;//L柜体左边深度
        string lChestRightDepth;//L柜体右边深度
        string isOpenSystemAssociation;//是否打开条码关联功能
        string isClearProductData;

        string isLockDowelPlankType;//是否锁定圆棒孔板材类型

        /// <summary>
        /// These nullable flags hold the built-in defaults. Their properties pass the field's
        /// current text as the INI default (true gives "True", null gives an empty string), then
        /// overwrite the field with the converted result. A missing key therefore yields the value
        /// the property last returned.
        /// </summary>
        bool? bMdyOrderInfo = true;//更改订单产品信息（客户名称，编码）
        bool? bDesignBtnSaveShow = false;//橱柜，衣柜是否显示保存
        bool? bDesignPartNoShow = false; //橱柜，衣柜，掌上家是否显示板件序号
        /// <summary>
        /// Defaults to 5 seconds. On its first read MessBoxShowTime sends "5" as the fallback text;
        /// after that it sends the last converted number.
        /// </summary>
        int _MessBoxShowTime = 5;//提示功能显示时间 单位为秒
        bool? isMaterialTextureName = false;//材质纹理命名

        /// <summary>
        /// Starts as true, but IsFilterPublicProduct overwrites it through the out argument of
        /// bool.TryParse on every access.
        /// </summary>
        bool isFilterPublicProduct = true;//公共商品是否过滤IsAutoAdd为False的记录

        #region PM回传广州配置

        /// <summary>
        /// These PM flags are replaced on every read of IsFTPPM and IsSharPM. Those getters pass an
        /// empty default instead of the field's text, so the initial false is never sent to the
        /// API.
        /// </summary>
        bool? isFTPPM = false;
        bool? isSharPM = false;
        string ftpAddrPM = "";
        string sharAddrPM = "";
        string ftpuserPM = "";
        string sharuserPM = "";
        string ftppwdPM = "";
        string sharpwdPM = "";
        /// <summary>
        /// Like the other PM strings, this is cached once non-empty. The flags above are not
        /// cached.
        /// </summary>
        string localPMBelvelinPath = "";
        #endregion
        #region KJL专属
        /// <summary>
        /// Overwritten on every DockSaveType access. The 0 initializer is never used as the INI
        /// default.
        /// </summary>
        int dockSaveType = 0;

        /// <summary>
        /// Replaced on every IsSaveSrv access by the converted value of KJLConfig/IsSaveSrv, which
        /// is read with an empty default.
        /// </summary>
        bool? isSaveSrv = false;

        string ftpAddr1KJL = "";
        string sharAddr1KJL = "";
        string ftpAddr2KJL = "";
        string sharAddr2KJL = "";
        string ftpuserKJL = "";
        string sharuserKJL = "";
        string ftppwdKJL = "";
        string sharpwdKJL = "";
        string localKJLBelvelinPath = "";

        /// <summary>
        /// The WebApi settings come from KJLConfig. exportUser and exportPwd, declared next to
        /// them, come from ExportInfo instead.
        /// </summary>
        string webApiUrl = "";
        string webApiMethod = "";
        string webApiAppKey = "";
        string webApiPrivateKey = "";
        string exportUser = "";
        string exportPwd = "";

        /// <summary>
        /// Each of these four flags is replaced by the converted ExportInfo value on every access.
        /// The initial false is never sent as a default.
        /// </summary>
        bool? cadCheck = false;
        bool? processCheck = false;
        bool? packageCheck = false;
        bool? ipdCheck = false;

        /// <summary>
        /// The format and address strings below are cached ExportInfo values and are loaded
        /// independently of the check flags above.
        /// </summary>
        string cadFormat = "";
        string processFormat = "";
        string packageFormat = "";

        string cadAddr = "";
        string processAddr = "";

        #endregion KJL专属
        /// <summary>
        /// Help-section text, cached after the first non-empty read.
        /// </summary>
        string about;
        string document;
        /// <summary>
        /// These three come from section Selrodex rather than Help, although the Help region
        /// exposes them.
        /// </summary>
        string crmUrl;
        string categoryVersion;
        string isCanIgnoreCheckOrder;

        /// <summary>
        /// The interface fields from address to handleDocking share one section with dockingCode,
        /// dataType and priceIdType.
        /// </summary>
        string address;
        string appKey;
        string appSecret;
        string manufactor;
        string isImportCanUse;
        string isCanChooseMore;
        string handleDocking;

        /*EMCA*/
        string isCanUse;
        /// <summary>
        /// BelvelinExtendPublic values. cadConfig is the one field in this group that is never read
        /// from the file.
        /// </summary>
        string isShowIPD;
        string exportIPDEncoding;
        string cadDefaultFormat;
        string cadTemplate;
        string cadConfig;
        string processConfig;
        string exportInterfacePublic;

        /*vray渲染*/
        #region vray云渲染
        string cloudVRayAddress;
        string cloudVRayUserName;
        string cloudVRayPassword;
        string cloudVRayCustomerName;
        #endregion

        /// <summary>
        /// AutoSaveScene/IntervalTime, kept as raw text. Any numeric conversion is left to the
        /// caller.
        /// </summary>
        string intervalTime;
        /// <summary>
        /// The Data-section fields. Their keys drop the "Data" prefix, so dataOrderUpdate comes
        /// from key OrderUpdate.
        /// </summary>
        string dataOrderUpdate;
        string dataUpdate;
        string dataUpdatePort;
        string dataPDValid;
        string dataServiceAddress;
        string dataInPort;
        string dataOutPort;
        /// <summary>
        /// Not cached. Each access reads Data/OrderUpdateTime again and hands the raw text to
        /// ConvertData.ConvertToDateTime, so a value written through WriteValue shows up on the
        /// next get.
        /// </summary>
        public System.DateTime OrderUpdateTime
        {
            get
            {
                return ConvertData.ConvertToDateTime(ReadValue("Data", "OrderUpdateTime"));
            }
        }
        string isMultiplePlankCode;

        #region 隐藏接口放在此处
        /// <summary>
        /// Section BelvelinExtendHidde. This section has its own ExportInterface and
        /// ReportInterface keys.
        /// </summary>
        string exportInterfaceBelvelinExtendHidde;
        string reportInterfaceBelvelinExtendHidde;
        #endregion

        /// <summary>
        /// The docking, data-type and price-ID fields are read from the same section as the
        /// interface settings.
        /// </summary>
        string dockingCode;//对接码
        string dataType;//数据类型
        string priceIdType;//价格ID的类型
        /// <summary>
        /// Starts as true, but IsMaterialFirst overwrites it through TryParse on every access.
        /// </summary>
        bool isMaterialFirst = true;//以显示材质为主
        /// <summary>
        /// Section Offer. The three Offer fields are cached text.
        /// </summary>
        string orgCode;//组织代码
        string offerDomainName;//报价接口域名
        string viewOfferDomainName;//查看报价接口域名
        /// <summary>
        /// Starts as false and is overwritten on every MillingEdge read.
        /// </summary>
        bool millingEdge;//是否封边条厚度过滤封边条厚度
        /// <summary>
        /// Only stores the path; the file is not opened or checked here. A missing file shows up
        /// later as empty values or defaults from every property, not as an error.
        /// </summary>
        public IniFileOperate(String path)
        {
            sPath = path;
        }

	/// <summary>
	/// These P/Invoke declarations use the default ANSI marshalling, so section, key and value text
	/// passes through the system code page on its way to and from the file.
	/// </summary>
	[DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal,  int size, string filePath);
        /// <summary>
        /// The byte-buffer variant, used only by ReadSection. It returns the raw null-separated
        /// list of key names, which a StringBuilder would cut off at the first null character.
        /// </summary>
        [DllImport("kernel32")]
        private static extern UInt32 GetPrivateProfileStringA(string section, string key, string def, Byte[] retVal, int size, string filePath);

        /// <summary>
        /// 写INI文件
        /// </summary>
        /// <param name="Section">INI文件中标识项目的记号</param>
        /// <param name="Key">INI文件中要写入数据的记号</param>
        /// <param name="Value">要写入的数据</param>
        public void WriteValue(string section, string key, string value)
        {
            // The private-profile API creates the file or section if needed. A null value removes
            // the key, and a null key removes the whole section. No cached field is updated, so a
            // property that already loaded this key keeps returning the old text.
            WritePrivateProfileString(section, key, value, this.sPath);
        }
        /// <summary>
        /// 读取INI中的数据
        /// </summary>
        /// <param name="Section">INI文件中标识项目的记号</param>
        /// <param name="Key">数据的索引</param>
        /// <returns></returns>
        private string ReadValue(string section, string key, string defaultValue = "")
        {
            // An 8000-character buffer. A longer value is cut to fit, because the API writes at
            // most the buffer size including the terminating null.
            StringBuilder temp = new StringBuilder(8000);

            // When the section, key or file is absent, the API copies defaultValue into the
            // buffer, so the caller's default comes back. The returned character count is ignored.
            GetPrivateProfileString(section, key, defaultValue, temp, 8000, this.sPath);
            // Never returns null. A missing key read with the usual empty default gives an empty
            // string, which the cached getters treat as "not loaded".
            return temp.ToString();
        }
        /// <summary>
        /// 读取INI文件中的一个节点下的所有键和值
        /// </summary>
        /// <param name="section">INI文件中标识项目的记号</param>
        /// <returns></returns>
        private NameValueCollection ReadSection(string section)
        {
            NameValueCollection nv = new NameValueCollection();
            // The 64 KB buffer holds the whole list of key names; a list longer than that is cut
            // by the API.
            Byte[] Buffer = new Byte[65536];
            // A null key asks the API for every key name in the section. The names are written one
            // after another, each ending in a null byte, with an extra null at the end. bufLen
            // counts the bytes written without that final null.
            UInt32 bufLen = GetPrivateProfileStringA(section, null, null, Buffer, Buffer.Length, sPath);
            int tmp = 0;
            string key = "";
            // Scans for each terminating zero byte, with tmp marking where the current name began.
            // Example: the bytes "A\0BC\0\0" give bufLen 5. At i=1 the loop takes "A" (tmp 0,
            // length 1), and at i=4 it takes "BC" (tmp 2, length 2).
            for (int i = 0; i < bufLen; i++)
            {
                if (Buffer[i] == 0)
                {
                    // Encoding.Default decodes the names with the same ANSI code page that the
                    // A-suffixed call wrote them in.
                    key = Encoding.Default.GetString(Buffer, tmp, i - tmp);
                    // Each value costs a separate file read through ReadValue, with an empty
                    // fallback.
                    nv.Add(key, ReadValue(section, key, ""));
                    // Moves the start past the zero byte so that the next name begins right after
                    // it.
                    tmp = i + 1;
                }
            }
            Buffer = new Byte[0];
            // An absent section or file gives bufLen 0, so the collection comes back empty.
            return (nv);
        }
        /// <summary>
        /// ERP的配置内容
        /// </summary>
        public NameValueCollection ReadSectionERP
        {
            get
            {
                // Loads only while the cached collection is null or empty, so an empty or missing
                // ERP section is read again on every access. Once the collection is filled, the
                // same instance is returned each time, and a caller that changes it changes what
                // later callers see.
                if (readSectionERP == null || readSectionERP.Count == 0)
                {
                    this.readSectionERP = ReadSection("ERP");
                }
                return readSectionERP;
            }
        }
        #region 草图 NC ，等开列表
        /// <summary>
        /// Not cached. Builds the key from the report ID, so RepID "3" reads
        /// ProduceExport/ChestRpt_3. A missing key gives an empty string.
        /// </summary>
        public string ReadValueRepID(string RepID)
        {
              
            return ReadValue("ProduceExport", "ChestRpt_" + RepID,"");
        }

        /// <summary>
        /// Reads the file on every call, unlike the cached getters, and does not touch the field
        /// behind the CADConfig property.
        /// </summary>
        public string ReadCADConfigValue()
        {
            return ReadValue("BelvelinExtendPublic", "CADConfig", "");
        }

        /// <summary>
        /// Not cached. Reads any ProduceExport key by name, using attName exactly as given.
        /// </summary>
        public string ReadVuleProductExportPath(string attName)
        {
            return ReadValue("ProduceExport", attName, "");
        }
        #endregion

        #region 系统信息

        public string VersionNo
        {
            get
            {
                // System/VersionNo. As with the other cached getters, the file is read only while
                // the field is null or empty. Once the value is non-empty, it is kept for the life
                // of this instance.
                if (string.IsNullOrEmpty(versionNo))
                {
                    this.versionNo = ReadValue("System", "VersionNo", "");
                }
                return versionNo;
            }
        }
        /// <summary>
        /// ACCESS数据库名称
        /// </summary>
        public string AccessDBName
        {
            get
            {
                // Section ACCESS. An empty result is not cached, so a missing key costs one file
                // read on every access.
                if (string.IsNullOrEmpty(accessDBName))
                    this.accessDBName = ReadValue("ACCESS", "DBName", "");
                return this.accessDBName;
            }
        }
        public string Sqllitedbname
        {
            get
            {
                if (string.IsNullOrEmpty(this.sqllitedbname))
                    this.sqllitedbname = ReadValue("SQLITE", "DBName", "");
                return this.sqllitedbname;
            }
        }
        public string SqlliteRefreshoModel
        {
            get
            {
                if (String.IsNullOrEmpty(this.sqlliteRefreshoModel))
                    this.sqlliteRefreshoModel = ReadValue("SQLITE", "RefreshoModel", "");
                return this.sqlliteRefreshoModel;
            }
        }
        /// <summary>
        /// 数据库类型
        /// </summary>
        public string DBType
        {
            get
            {
                // This getter and the DB-section getters that follow each cache exactly one key.
                if (string.IsNullOrEmpty(this.dBType))
                {
                    this.dBType = ReadValue("DB", "DBType", "");
                }
                return this.dBType;
            }
        }
        /// <summary>
        /// 数据库地址
        /// </summary>
        public string DBAddress
        {
            get
            {
                if (string.IsNullOrEmpty(this.dBAddress))
                {
                    this.dBAddress = ReadValue("DB", "DBAddress", "");
                }
                return this.dBAddress;
            }
        }
        /// <summary>
        /// 数据库名
        /// </summary>
        public string Dbname
        {
            get
            {
                if (string.IsNullOrEmpty(this.dbname))
                {
                    this.dbname = ReadValue("DB", "DBName", "");
                }
                return this.dbname;
            }
        }
        /// <summary>
        /// 数据库用户
        /// </summary>
        public string DBUserName
        {
            get
            {
                if (string.IsNullOrEmpty(this.dBUserName))
                {
                    this.dBUserName = ReadValue("DB", "DBUserName", "");
                }
                return this.dBUserName;
            }
        }
        /// <summary>
        /// 数据库密码
        /// </summary>
        public string DBPassword
        {
            get
            {
                if (string.IsNullOrEmpty(this.dBPassword))
                {
                    this.dBPassword = ReadValue("DB", "DBPassword", "");
                }
                return this.dBPassword;
            }
        }
        /// <summary>
        /// 云端数据库名称
        /// </summary>
        public string DBCategoryName
        {
            get
            {
                if (string.IsNullOrEmpty(this.dbCategoryName))
                {
                    this.dbCategoryName = ReadValue("DB", "DBCategoryName", "");
                }
                return this.dbCategoryName;
            }
        }
        /// <summary>
        /// 云端参数Key
        /// </summary>
        public string DBParaKey
        {
            get
            {
                if (string.IsNullOrEmpty(this.dbParaKey))
                {
                    this.dbParaKey = ReadValue("DB", "DBParaKey", "");
                }
                return this.dbParaKey;
            }
        }
        /// <summary>
        /// PDMS数据库地址
        /// </summary>
        public string PDMSDBAddress
        {
            get
            {
                // Reads DBAddress from PDMSDB. DBAddress reads the same key name from DB, and the
                // two never share a value.
                if (string.IsNullOrEmpty(this.pdmsDBAddress))
                {
                    this.pdmsDBAddress = ReadValue("PDMSDB", "DBAddress", "");
                }
                return this.pdmsDBAddress;
            }
        }
        /// <summary>
        /// PDMS数据库用户名
        /// </summary>
        public string PDMSDBUserName
        {
            get
            {
                if (string.IsNullOrEmpty(this.pdmsDBUserName))
                {
                    this.pdmsDBUserName = ReadValue("PDMSDB", "DBUserName", "");
                }
                return this.pdmsDBUserName;
            }
        }
        /// <summary>
        /// PDMS数据库密码
        /// </summary>
        public string PDMSDBPassword
        {
            get
            {
                if (string.IsNullOrEmpty(this.pdmsDBPassword))
                {
                    this.pdmsDBPassword = ReadValue("PDMSDB", "DBPassword", "");
                }
                return this.pdmsDBPassword;
            }
        }
        /// <summary>
        /// PDMS本地数据库名称
        /// </summary>
        public string PDMSDBLocal
        {
            get
            {
                if (string.IsNullOrEmpty(this.pdmsDBLocal))
                {
                    this.pdmsDBLocal = ReadValue("PDMSDB", "DBLocal", "");
                }
                return this.pdmsDBLocal;
            }
        }
        /// <summary>
        /// PDMS本地数据库用户名
        /// </summary>
        public string PDMSDBLocalUser
        {
            get
            {
                if (string.IsNullOrEmpty(this.pdmsDBLocalUser))
                {
                    this.pdmsDBLocalUser = ReadValue("PDMSDB", "DBLocalUser", "");
                }
                return this.pdmsDBLocalUser;
            }
        }
        /// <summary>
        /// PDMS本地数据库密码
        /// </summary>
        public string PDMSDBLocalPwd
        {
            get
            {
                if (string.IsNullOrEmpty(this.pdmsDBLocalPwd))
                {
                    this.pdmsDBLocalPwd = ReadValue("PDMSDB", "DBLocalPwd", "");
                }
                return this.pdmsDBLocalPwd;
            }
        }
        /// <summary>
        /// MESMiddle本地数据库名称
        /// </summary>
        public string MESMiddleDBDBLocal
        {
            get
            {
                if (string.IsNullOrEmpty(this.mesmiddleDBLocal))
                {
                    // Reads key DBLocal. MESMiddleDBDBName reads key DBName from the same section.
                    this.mesmiddleDBLocal = ReadValue("MESMiddleDB", "DBLocal", "");
                }
                return this.mesmiddleDBLocal;
            }
        }
        /// <summary>
        /// MESMiddle本地数据库名称
        /// </summary>
        public string MESMiddleDBDBName
        {
            get
            {
                if (string.IsNullOrEmpty(this.mesmiddleDBName))
                {
                    this.mesmiddleDBName = ReadValue("MESMiddleDB", "DBName", "");
                }
                return this.mesmiddleDBName;
            }
        }
        /// <summary>
        /// MESMiddle本地数据库用户名
        /// </summary>
        public string MESMiddleDBDBLocalUser
        {
            get
            {
                if (string.IsNullOrEmpty(this.mesmiddleDBLocalUser))
                {
                    this.mesmiddleDBLocalUser = ReadValue("MESMiddleDB", "DBLocalUser", "");
                }
                return this.mesmiddleDBLocalUser;
            }
        }
        public string MESMiddleDBDBLocalPwd
        {
            get
            {
                // MESMiddleDB/DBLocalPwd, cached like the other MESMiddleDB values.
                if (string.IsNullOrEmpty(this.mesmiddleDBLocalPwd))
                {
                    this.mesmiddleDBLocalPwd = ReadValue("MESMiddleDB", "DBLocalPwd", "");
                }
                return this.mesmiddleDBLocalPwd;
            }
        }

        public string ChestRptIsShow 
        {
            get
            {
                // A fixed key in ProduceExport, separate from the ChestRpt_<id> keys that
                // ReadValueRepID builds.
                if (string.IsNullOrEmpty(this.chestRptIsShow))
                {
                    this.chestRptIsShow = ReadValue("ProduceExport", "ChestRptIsShow", "");
                }
                return this.chestRptIsShow;
            }        
        }

        public string ChestMprIsShow
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestMprIsShow))
                {
                    this.chestMprIsShow = ReadValue("ProduceExport", "ChestMprIsShow", "");
                }
                return this.chestMprIsShow;
            }
        }

        public string ChestBppIsShow
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestBppIsShow))
                {
                    this.chestBppIsShow = ReadValue("ProduceExport", "ChestBppIsShow", "");
                }
                return this.chestBppIsShow;
            }
        }

        public string ChestNcIsShow
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestNcIsShow))
                {
                    this.chestNcIsShow = ReadValue("ProduceExport", "ChestNcIsShow", "");
                }
                return this.chestNcIsShow;
            }
        }

        public string ChestNcLNPTPIsShow
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestNcLNPTPIsShow))
                {
                    this.chestNcLNPTPIsShow = ReadValue("ProduceExport", "ChestNcLNPTPIsShow", "");
                }
                return this.chestNcLNPTPIsShow;
            }
        }

        public string ChestNcDWDPTPIsShow
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestNcDWDPTPIsShow))
                {
                    this.chestNcDWDPTPIsShow = ReadValue("ProduceExport", "ChestNcDWDPTPIsShow", "");
                }
                return this.chestNcDWDPTPIsShow;
            }
        }
        public string ChestNcZCPTPIsShow
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestNcZCPTPIsShow))
                {
                    this.chestNcZCPTPIsShow = ReadValue("ProduceExport", "ChestNcZCPTPIsShow", "");
                }
                return this.chestNcZCPTPIsShow;
            }
        }

        public string ChestXml
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestXml))
                {
                    this.chestXml = ReadValue("ProduceExport", "ChestXml", "");
                }
                return this.chestXml;
            }
        }

        public string BelvelinExportProductData
        {
            get
            {
                if (string.IsNullOrEmpty(this.belvelinExportProductData))
                {
                    // ProduceExport/BelvelinExportProductData, returned as raw text.
                    this.belvelinExportProductData = ReadValue("ProduceExport", "BelvelinExportProductData", "");
                }
                return this.belvelinExportProductData;
            }
        }

        public string ChestJson
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestJson))
                {
                    this.chestJson = ReadValue("ProduceExport", "ChestJson", "");
                }
                return this.chestJson;
            }
        }

        public string ChestCommon
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestCommon))
                {
                    this.chestCommon = ReadValue("ProduceExport", "ChestCommon", "");
                }
                return this.chestCommon;
            }
        }

        public string ChestCutListFrontPanlIsExport
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestCutListFrontPanlIsExport))
                {
                    // The first of the ExportInfo getters. The ones before it read ProduceExport.
                    this.chestCutListFrontPanlIsExport = ReadValue("ExportInfo", "ChestCutListFrontPanlIsExport", "");
                }
                return this.chestCutListFrontPanlIsExport;
            }
        }

        public string ChestCutListMaterialIsExport
        {
            get
            {
                if (string.IsNullOrEmpty(this.chestCutListMaterialIsExport))
                {
                    this.chestCutListMaterialIsExport = ReadValue("ExportInfo", "ChestCutListMaterialIsExport", "");
                }
                return this.chestCutListMaterialIsExport;
            }
        }

        #region 开介信息（特殊设定，制作开介信息文件时读取，只种设定）
        public string GrooveInfoExportFormat
        {
            get
            {
                if (string.IsNullOrEmpty(this.grooveInfoExportFormat))
                {
                    // ExportInfo/GrooveInfoExportFormat, cached after the first non-empty read.
                    this.grooveInfoExportFormat = ReadValue("ExportInfo", "GrooveInfoExportFormat", "");
                }
                return this.grooveInfoExportFormat;
            }
        }
        #endregion

        public string IsRotatePanleWD
        {
            get
            {
                if (string.IsNullOrEmpty(this.isRotatePanleWD))
                {
                    // The key begins with a lower-case letter. Private-profile lookups ignore
                    // case, so an entry written as IsRotatePanleWD also matches.
                    this.isRotatePanleWD = ReadValue("ExportInfo", "isRotatePanleWD", "");
                }
                return this.isRotatePanleWD;
            }
        }
        public string IsUseNumberBarcode
        {
            get
            {
                if (string.IsNullOrEmpty(this.isUseNumberBarcode))
                {
                    this.isUseNumberBarcode = ReadValue("ExportInfo", "IsUseNumberBarcode", "");
                }
                return this.isUseNumberBarcode;
            }
        }

        public string GrooveMode
        {
            get
            {
                if (string.IsNullOrEmpty(this.grooveMode))
                {
                    // GrooveMode and GrooveMod0Value are cached separately. A later change to one
                    // of them in the file is seen only if that property has not loaded yet.
                    this.grooveMode = ReadValue("ExportInfo", "GrooveMode", "");
                }
                return this.grooveMode;
            }
        }
        public string GrooveMod0Value
        {
            get
            {
                if (string.IsNullOrEmpty(this.grooveMod0Value))
                {
                    this.grooveMod0Value = ReadValue("ExportInfo", "GrooveMod0Value", "");
                }
                return this.grooveMod0Value;
            }
        }

        public string ProcessInfoExportFormat
        {
            get
            {
                if (string.IsNullOrEmpty(this.processInfoExportFormat))
                {
                    this.processInfoExportFormat = ReadValue("ExportInfo", "ProcessInfoExportFormat", "");
                }
                return this.processInfoExportFormat;
            }
        }

        public string IsHideEdgeTexture
        {
            get
            {
                if (string.IsNullOrEmpty(this.isHideEdgeTexture))
                {
                    this.isHideEdgeTexture = ReadValue("ExportInfo", "IsHideEdgeTexture", "");
                }
                return this.isHideEdgeTexture;
            }
        }

        public string ProcessInfoExport58
        {
            get
            {
                if (string.IsNullOrEmpty(this.processInfoExport58))
                {
                    this.processInfoExport58 = ReadValue("ExportInfo", "ProcessInfoExport58", "");
                }
                return this.processInfoExport58;
            }
        }

        public string ERPIsBackupIPD
        {
            get
            {
                if (string.IsNullOrEmpty(this.erpIsBackupIPD))
                {
                    // Read from ExportInfo, not from the ERP section.
                    this.erpIsBackupIPD = ReadValue("ExportInfo", "ERPIsBackupIPD", "");
                }
                return this.erpIsBackupIPD;
            }
        }

        public string FileNameRule
        {
            get
            {
                if (string.IsNullOrEmpty(this.fileNameRule))
                {
                    this.fileNameRule = ReadValue("ExportInfo", "FileNameRule", "");
                }
                return this.fileNameRule;
            }
        }
        public string UpLoadIPDSMBUrl
        {
            get
            {
                if (string.IsNullOrEmpty(this.upLoadIPDSMBUrl))
                {
                    this.upLoadIPDSMBUrl = ReadValue("ExportInfo", "UpLoadIPDSMBUrl", "");
                }
                return this.upLoadIPDSMBUrl;
            }
        }
        /// <summary>
        /// CAD格式对应产品导出命名规则
        /// </summary>
        public string CadExportNameFormat
        {
            get
            {
                if (string.IsNullOrEmpty(this.cadExportNameFormat))
                {
                    this.cadExportNameFormat = ReadValue("ExportInfo", "CadExportNameFormat", "");
                }
                return this.cadExportNameFormat;
            }
        }
        /// <summary>
        /// Process格式对应产品导出命名规则
        /// </summary>
        public string ProcessExportNameFormat
        {
            get
            {
                if (string.IsNullOrEmpty(this.processExportNameFormat))
                {
                    // The key text begins with a lower-case letter, but lookups ignore case, so an
                    // entry named ProcessExportNameFormat matches.
                    this.processExportNameFormat = ReadValue("ExportInfo", "processExportNameFormat", "");
                }
                return this.processExportNameFormat;
            }
        }
        /// <summary>
        /// 是否打开交叉标（电表、水表、交叉标）新功能 设置为“1”；原有功能为“0”，默认“0”
        /// </summary>
        public string IsPreparePackage
        {
            get
            {
                if (string.IsNullOrEmpty(this.isPreparePackage))
                {
                    // A missing key makes this getter return an empty string, and because empty is
                    // not cached, the next access reads the file again.
                    this.isPreparePackage = ReadValue("ExportInfo", "IsPreparePackage", "");
                }
                return this.isPreparePackage;
            }
        }
        /// <summary>
        /// 订单备货单保存位置
        /// </summary>
        public string PreparePackageURI
        {
            get
            {
                if (string.IsNullOrEmpty(this.preparePackageURI))
                {
                    this.preparePackageURI = ReadValue("ExportInfo", "PreparePackageURI", "");
                }
                return this.preparePackageURI;
            }
        }
        /// <summary>
        /// 衣柜中是否包含橱柜门
        /// </summary>
        public string IsWardrobeUseCabinetDoor
        {
            get
            {
                if (string.IsNullOrEmpty(this.isWardrobeUseCabinetDoor))
                {
                    // Section Design. This and the Design getters that follow return raw text.
                    this.isWardrobeUseCabinetDoor = ReadValue("Design", "IsWardrobeUseCabinetDoor", "");
                }
                return this.isWardrobeUseCabinetDoor;
            }
        }
        /// <summary>
        /// 设计相关区域代码
        /// </summary>
        public string IsDesignArea
        {
            get
            {
                if (string.IsNullOrEmpty(this.isDesignArea))
                {
                    this.isDesignArea = ReadValue("Design", "IsDesignArea", "");
                }
                return this.isDesignArea;
            }
        }
            /// <summary>
            /// 衣柜、橱柜使用不同厚度柜身板价格系统  1:是   2：否
            /// </summary>
            public string IsWardrobePriceSystem
            {
                get
                {
                    if (string.IsNullOrEmpty(this.isWardrobePriceSystem))
                    {
                        this.isWardrobePriceSystem = ReadValue("Design", "IsWardrobePriceSystem", "");
                    }
                    return this.isWardrobePriceSystem;
                }
            }
        /// <summary>
        /// 橱柜使用衣柜价格系统  1:是   2：否
        /// </summary>
        public string IsCabinetUseWardrobePriceSystem
        {
            get
            {
                if (string.IsNullOrEmpty(this.isCabinetUseWardrobePriceSystem))
                {
                    this.isCabinetUseWardrobePriceSystem = ReadValue("Design", "IsCabinetUseWardrobePriceSystem", "");
                }
                return this.isCabinetUseWardrobePriceSystem;
            }
        }
        /// <summary>
        /// L柜体左边深度
        /// </summary>
        public string LChestLeftDepth
        {
            get
            {
                if (string.IsNullOrEmpty(this.lChestLeftDepth))
                {
                    this.lChestLeftDepth = ReadValue("Design", "LChestLeftDepth", "");
                }
                return this.lChestLeftDepth;
            }
        }
        /// <summary>
        /// L柜体右边深度
        /// </summary>
        public string LChestRightDepth
        {
            get
            {
                if (string.IsNullOrEmpty(this.lChestRightDepth))
                {
                    this.lChestRightDepth = ReadValue("Design", "LChestRightDepth", "");
                }
                return this.lChestRightDepth;
            }
        }

        /// <summary>
        /// 是否打开条码关联功能
        /// </summary>
        public string IsOpenSystemAssociation
        {
            get
            {
                if (string.IsNullOrEmpty(this.isOpenSystemAssociation))
                {
                    this.isOpenSystemAssociation = ReadValue("Design", "IsOpenSystemAssociation", "");
                }
                return this.isOpenSystemAssociation;
            }
        }

        public bool? BMdyOrderInfo
        {
            get
            {
                // Read again on every access. The first call offers "True" as the default. After
                // that, the default is the text of the last converted value, so if the key is
                // later removed, the property keeps returning its last result.
                bMdyOrderInfo = ConvertData.ConvertToBool(ReadValue("Design", "BMdyOrderInfo", bMdyOrderInfo.ToString()));//更改订单产品信息（客户名称，编码）
                return bMdyOrderInfo;
            }
        }

        public bool? BDesignBtnSaveShow
        {
            get
            {
                // Same read-every-time pattern, with "False" as the first default.
                bDesignBtnSaveShow = ConvertData.ConvertToBool(ReadValue("Design", "BDesignBtnSaveShow", bDesignBtnSaveShow.ToString()));//橱柜，衣柜是否显示保存
                return bDesignBtnSaveShow;
            }
        }
        public bool? BDesignPartNoShow
        {
            get
            {
                // Same pattern, with "False" as the first default and the last result as the later
                // fallback.
                bDesignPartNoShow = ConvertData.ConvertToBool(ReadValue("Design", "BDesignPartNoShow", bDesignPartNoShow.ToString()));//橱柜，衣柜是否显示板件序号
                return bDesignPartNoShow;
            }
        }

        public string IsClearProductData
        {
            get
            {
                // Design/IsClearProductData, cached text like the other Design strings.
                if (string.IsNullOrEmpty(this.isClearProductData))
                {
                    this.isClearProductData = ReadValue("Design", "IsClearProductData", "");
                }
                return this.isClearProductData;
            }
        }
        /// <summary>
        /// 是否锁定圆棒孔板材类型
        /// </summary>
        public string IsLockDowelPlankType
        {
            get
            {
                if (string.IsNullOrEmpty(this.isLockDowelPlankType))
                {
                    this.isLockDowelPlankType = ReadValue("Design", "IsLockDowelPlankType", "");
                }
                return this.isLockDowelPlankType;
            }
        }
        public int MessBoxShowTime
        {
            get
            {
                // Read again on every access. The first fallback is "5", and later it is the last
                // converted number. If the key holds 8, the call returns whatever ConvertToInt
                // makes of "8" and stores it. A later read with the key removed then sends that
                // stored value's text as the default.
                _MessBoxShowTime = ConvertData.ConvertToInt(ReadValue("Design", "MessBoxShowTime", _MessBoxShowTime.ToString()));//提示功能显示时间
                return _MessBoxShowTime;
            }
        }

        /// <summary>
        /// 材质纹理命名开关
        /// </summary>
        public bool? IsMaterialTextureName
        {
            get
            {
                // Reads section Skong, not Design, using the same last-value-as-default pattern.
                isMaterialTextureName = ConvertData.ConvertToBool(ReadValue("Skong", "isMaterialTextureName" , isMaterialTextureName.ToString()));
                return isMaterialTextureName;
            }
        }
        #endregion

        #region 帮助信息
        /// <summary>
        /// 系统“关于”中的信息
        /// </summary>
        public string About
        {
            get
            {
                if (string.IsNullOrEmpty(this.about))
                {
                    // Help/About is cached once non-empty, and Help/Document below is cached the
                    // same way.
                    this.about = ReadValue("Help", "About", "");
                }
                return this.about;
            }
        }
        /// <summary>
        /// 操作文档的位置
        /// </summary>
        public string Document
        {
            get
            {
                if (string.IsNullOrEmpty(this.document))
                {
                    this.document = ReadValue("Help", "Document", "");
                }
                return this.document;
            }
        }

        /// <summary>CRM故障反馈地址</summary>
        public string CRMUrl
        {
            get
            {
                if (string.IsNullOrEmpty(this.crmUrl))
                {
                    // Section Selrodex supplies CRMUrl, CategoryVersion and IsCanIgnoreCheckOrder.
                    this.crmUrl = ReadValue("Selrodex", "CRMUrl", "");
                }
                return this.crmUrl;
            }
        }

        /// <summary>产品志卡版本</summary>
        public string CategoryVersion
        {
            get
            {
                if (string.IsNullOrEmpty(this.categoryVersion))
                {
                    this.categoryVersion = ReadValue("Selrodex", "CategoryVersion", "");
                }
                return this.categoryVersion;
            }
        }

        public string IsCanIgnoreCheckOrder
        {
            get
            {
                if (string.IsNullOrEmpty(this.isCanIgnoreCheckOrder))
                {
                    this.isCanIgnoreCheckOrder = ReadValue("Selrodex", "IsCanIgnoreCheckOrder", "");
                }
                return this.isCanIgnoreCheckOrder;
            }
        }         

        #endregion
        #region 接口配置

        public string Address
        {
            get
            {
                if (string.IsNullOrEmpty(this.address) )
                {
                    // Address, AppKey, AppSecret, Manufactor, IsImportCanUse, IsCanChooseMore and
                    // HandleDocking read one shared section. DockingCode, DataType, PriceIdType,
                    // IsMaterialFirst and IsFilterPublicProduct read the same section later on.
                    this.address = ReadValue("ImportKuJiaLeData", "Address", "");
                }
                return this.address;
            }
        }

        public string AppKey
        {
            get
            {
                if (string.IsNullOrEmpty(this.appKey) )
                {
                    this.appKey = ReadValue("ImportKuJiaLeData", "AppKey", "");
                }
                return this.appKey;
            }
        }

        public string AppSecret
        {
            get
            {
                if (string.IsNullOrEmpty(this.appSecret) )
                {
                    this.appSecret = ReadValue("ImportKuJiaLeData", "AppSecret", "");
                }
                return this.appSecret;
            }
        }

        public string Manufactor
        {
            get
            {
                if (string.IsNullOrEmpty(this.manufactor) )
                {
                    this.manufactor = ReadValue("ImportKuJiaLeData", "Manufactor", "");
                }
                return this.manufactor;
            }
        }

        public string IsImportCanUse
        {
            get
            {
                if (string.IsNullOrEmpty(this.isImportCanUse) )
                {
                    this.isImportCanUse = ReadValue("ImportKuJiaLeData", "IsImportCanUse", "");
                }
                return this.isImportCanUse;
            }
        }

        public string IsCanChooseMore
        {
            get
            {
                if (string.IsNullOrEmpty(this.isCanChooseMore) )
                {
                    this.isCanChooseMore = ReadValue("ImportKuJiaLeData", "IsCanChooseMore", "");
                }
                return this.isCanChooseMore;
            }
        }

        public string HandleDocking
        {
            get
            {
                if (string.IsNullOrEmpty(this.handleDocking) )
                {
                    this.handleDocking = ReadValue("ImportKuJiaLeData", "HandleDocking", "");
                }
                return this.handleDocking;
            }
        }

        #endregion
        #region EMCA相关信息
        /// <summary>
        /// EMCA相关软件是否使用
        /// </summary>
        public string IsCanUse
        {
            get
            {
                if (string.IsNullOrEmpty(this.isCanUse))
                {
                    // The BelvelinExtendPublic getters cache text. CADConfig in this group reads
                    // nothing from the file.
                    this.isCanUse = ReadValue("BelvelinExtendPublic", "IsCanUse", "");
                }
                return this.isCanUse;
            }
        }
        public string IsShowIPD
        {
            get
            {
                if (string.IsNullOrEmpty(this.isShowIPD))
                {
                    this.isShowIPD = ReadValue("BelvelinExtendPublic", "IsShowIPD", "");
                }
                return this.isShowIPD;
            }
        }
        public string ExportIPDEncoding
        {
            get
            {
                if (string.IsNullOrEmpty(this.exportIPDEncoding))
                {
                    this.exportIPDEncoding = ReadValue("BelvelinExtendPublic", "ExportIPDEncoding", "");
                }
                return this.exportIPDEncoding;
            }
        }
        public string CADDefaultFormat
        {
            get
            {
                if (string.IsNullOrEmpty(this.cadDefaultFormat))
                {
                    this.cadDefaultFormat = ReadValue("BelvelinExtendPublic", "CADDefaultFormat", "");
                }
                return this.cadDefaultFormat;
            }
        }
        public string CADTemplate
        {
            get
            {
                if (string.IsNullOrEmpty(this.cadTemplate))
                {
                    this.cadTemplate = ReadValue("BelvelinExtendPublic", "CADTemplate", "");
                }
                return this.cadTemplate;
            }
        }
        /// <summary>
        /// Not backed by the file. It returns only what a caller last assigned, or null before any
        /// assignment. The INI value "BelvelinExtendPublic"/"CADConfig" is read by
        /// ReadCADConfigValue.
        /// </summary>
        public string CADConfig
        {
            get
            {
                return cadConfig;
            }
            set
            {
                cadConfig = value;
            }
        }
        public string ProcessConfig
        {
            get
            {
                if (string.IsNullOrEmpty(this.processConfig))
                {
                    // Unlike CADConfig, this getter reads BelvelinExtendPublic/ProcessConfig
                    // itself and caches the result.
                    this.processConfig = ReadValue("BelvelinExtendPublic", "ProcessConfig", "");
                }
                return this.processConfig;
            }
        }
        /// <summary>
        /// Reads key "ExportInterface". The same key name in section "BelvelinExtendHidde" feeds
        /// ExportInterfaceBelvelinExtendHidde.
        /// </summary>
        public string ExportInterfacePublic
        {
            get
            {
                if (string.IsNullOrEmpty(this.exportInterfacePublic))
                {
                    this.exportInterfacePublic = ReadValue("BelvelinExtendPublic", "ExportInterface", "");
                }
                return this.exportInterfacePublic;
            }
        }        
        #endregion

        #region 自动保存设计信息
        public string IntervalTime
        {
            get
            {
                if (string.IsNullOrEmpty(this.intervalTime))
                {
                    // AutoSaveScene/IntervalTime is returned as text. Parsing it into a number is
                    // up to the caller.
                    this.intervalTime = ReadValue("AutoSaveScene", "IntervalTime", "");
                }
                return this.intervalTime;
            }
        }
        #endregion

        #region 打开设计软件的时候自动更新订单数据
        public string DataOrderUpdate
        {
            get
            {
                if (string.IsNullOrEmpty(this.dataOrderUpdate))
                {
                    // In the Data section, property names differ from their keys: DataOrderUpdate
                    // reads OrderUpdate, DataUpdatePort reads UpdatePort, DataPDValid reads
                    // PDValid, and so on.
                    this.dataOrderUpdate = ReadValue("Data", "OrderUpdate", "");
                }
                return this.dataOrderUpdate;
            }
        }
        public string DataUpdate
        {
            get
            {
                if (string.IsNullOrEmpty(this.dataUpdate))
                {
                    this.dataUpdate = ReadValue("Data", "DataUpdate", "");
                }
                return this.dataUpdate;
            }
        }
        public string DataUpdatePort
        {
            get
            {
                if (string.IsNullOrEmpty(this.dataUpdatePort))
                {
                    this.dataUpdatePort = ReadValue("Data", "UpdatePort", "");
                }
                return this.dataUpdatePort;
            }
        }
        public string DataPDValid
        {
            get
            {
                if (string.IsNullOrEmpty(this.dataPDValid))
                {
                    this.dataPDValid = ReadValue("Data", "PDValid", "");
                }
                return this.dataPDValid;
            }
        }
        public string DataServiceAddress
        {
            get
            {
                if (string.IsNullOrEmpty(this.dataServiceAddress))
                {
                    this.dataServiceAddress = ReadValue("Data", "ServiceAddress", "");
                }
                return this.dataServiceAddress;
            }
        }
        public string DataInPort
        {
            get
            {
                if (string.IsNullOrEmpty(this.dataInPort))
                {
                    this.dataInPort = ReadValue("Data", "InPort", "");
                }
                return this.dataInPort;
            }
        }

        public string DataOutPort
        {
            get
            {
                if (string.IsNullOrEmpty(this.dataOutPort))
                {
                    this.dataOutPort = ReadValue("Data", "OutPort", "");
                }
                return this.dataOutPort;
            }
        }
        public string IsMultiplePlankCode
        {
            get
            {
                if (string.IsNullOrEmpty(this.isMultiplePlankCode))
                {
                    // Also in section Data, and cached like the other Data strings.
                    // OrderUpdateTime is the Data value that is not cached.
                    this.isMultiplePlankCode = ReadValue("Data", "IsMultiplePlankCode", "");
                }
                return this.isMultiplePlankCode;
            }
        }
        /// <summary>
        /// 导出IPD接口里放在Exe目录隐藏页签（货号）
        /// </summary>
        public string ExportInterfaceBelvelinExtendHidde
        {
            get
            {
                if (string.IsNullOrEmpty(this.exportInterfaceBelvelinExtendHidde))
                {
                    this.exportInterfaceBelvelinExtendHidde = ReadValue("BelvelinExtendHidde", "ExportInterface", "");
                }
                return this.exportInterfaceBelvelinExtendHidde;
            }
        }
        /// <summary>
        /// 报表IPD接口里放在Exe目录隐藏页签（货号+平台+HTML+PDF）
        /// </summary>
        public string ReportInterfaceBelvelinExtendHidde
        {
            get
            {
                if (string.IsNullOrEmpty(this.reportInterfaceBelvelinExtendHidde))
                {
                    // BelvelinExtendHidde/ReportInterface, cached once non-empty.
                    this.reportInterfaceBelvelinExtendHidde = ReadValue("BelvelinExtendHidde", "ReportInterface", "");
                }
                return this.reportInterfaceBelvelinExtendHidde;
            }
        }

        #endregion

        #region Vray渲染云配置
        public string CloudVRayAddress
        {
            get
            {
                if (string.IsNullOrEmpty(this.cloudVRayAddress))
                {
                    // These four read one section whose keys have plain names: Address, UserName,
                    // Password and CustomerName. This Address is a separate entry from the one the
                    // Address property reads.
                    this.cloudVRayAddress = ReadValue("CloudVRay", "Address", "");
                }
                return this.cloudVRayAddress;
            }
        }
        public string CloudVRayUserName
        {
            get
            {
                if (string.IsNullOrEmpty(this.cloudVRayUserName))
                {
                    this.cloudVRayUserName = ReadValue("CloudVRay", "UserName", "");
                }
                return this.cloudVRayUserName;
            }
        }
        public string CloudVRayPassword
        {
            get
            {
                if (string.IsNullOrEmpty(this.cloudVRayPassword))
                {
                    this.cloudVRayPassword = ReadValue("CloudVRay", "Password", "");
                }
                return this.cloudVRayPassword;
            }
        }
        public string CloudVRayCustomerName
        {
            get
            {
                if (string.IsNullOrEmpty(this.cloudVRayCustomerName))
                {
                    this.cloudVRayCustomerName = ReadValue("CloudVRay", "CustomerName", "");
                }
                return this.cloudVRayCustomerName;
            }
        }
        #endregion Vray渲染云配置

        #region PM回传广州 不要影响KJL 配置文件要带入KJL的软件，就要求与kjl的服务器是同一个通讯对接方式 配置文件要带入PM的软件，就要求与pm的服务器是同一个通讯对接方式
        public string DockingCode
        {
            get
            {
                if (string.IsNullOrEmpty(this.dockingCode))
                {
                    // Read from the same section as the interface getters, not from PMConfig.
                    this.dockingCode = ReadValue("ImportKuJiaLeData", "DockingCode", "");
                }
                return this.dockingCode;
            }
        }

        public string DataType
        {
            get
            {
                if (string.IsNullOrEmpty(this.dataType))
                {
                    this.dataType = ReadValue("ImportKuJiaLeData", "DataType", "");
                }
                return this.dataType;
            }
        }

        public string PriceIdType
        {
            get
            {
                if (string.IsNullOrEmpty(this.priceIdType))
                {
                    this.priceIdType = ReadValue("ImportKuJiaLeData", "PriceIdType", "");
                }
                return this.priceIdType;
            }
        }

        public bool IsMaterialFirst
        {
            get
            {
                // Read again on every access and parsed by bool.TryParse, which accepts "true" or
                // "false" in any case, with surrounding white space. A missing key comes back as
                // an empty string; TryParse then fails and writes false into the field. The result
                // is false, not the field's initial true, and "1" also gives false.
                bool.TryParse(ReadValue("ImportKuJiaLeData", "IsMaterialFirst", "")??"true" ,out isMaterialFirst);
                return this.isMaterialFirst;
            }
        }

        public bool IsFilterPublicProduct
        {
            get
            {
                // The same TryParse behaviour: a missing or empty value, or "1", yields false, and
                // the field's starting true is overwritten.
                bool.TryParse(ReadValue("ImportKuJiaLeData", "IsFilterPublicProduct", "")??"true" ,out isFilterPublicProduct);
                return this.isFilterPublicProduct;
            }
        }

        public string OrgCode
        {
            get
            {
                if (string.IsNullOrEmpty(this.orgCode))
                {
                    // Section Offer. OrgCode, OfferDomainName and ViewOfferDomainName are each
                    // cached once non-empty.
                    this.orgCode = ReadValue("Offer", "OrgCode", "");
                }
                return this.orgCode;
            }
        }

        public string OfferDomainName
        {
            get
            {
                if (string.IsNullOrEmpty(this.offerDomainName))
                {
                    this.offerDomainName = ReadValue("Offer", "OfferDomainName", "");
                }
                return this.offerDomainName;
            }
        }

        public string ViewOfferDomainName
        {
            get
            {
                if (string.IsNullOrEmpty(this.viewOfferDomainName))
                {
                    this.viewOfferDomainName = ReadValue("Offer", "ViewOfferDomainName", "");
                }
                return this.viewOfferDomainName;
            }
        }

        public bool MillingEdge
        {
            get
            {
                // ProduceExport/MillingEdge is parsed on each access like IsMaterialFirst. Only
                // text that TryParse accepts as true returns true.
                bool.TryParse(ReadValue("ProduceExport", "MillingEdge", "") ?? "true", out millingEdge);
                return this.millingEdge;
            }
        }

        public bool? IsFTPPM
        {
            get
            {
                // Read again on each access with an empty default, so a missing key reaches
                // ConvertData.ConvertToBool as an empty string, whatever the field held before.
                isFTPPM = ConvertData.ConvertToBool(ReadValue("PMConfig", "IsFTP", ""));
                return isFTPPM;
            }
        }
        public bool? IsSharPM
        {
            get
            {
                // PMConfig/IsShar, read every time with an empty default.
                isSharPM = ConvertData.ConvertToBool(ReadValue("PMConfig", "IsShar", ""));
                return isSharPM;
            }
        }

        public string FTPAddrPM
        {
            get
            {
                if (string.IsNullOrEmpty(this.ftpAddrPM))
                {
                    // The PMConfig text settings are cached once non-empty. IsFTPPM and IsSharPM
                    // above are not cached.
                    this.ftpAddrPM = ReadValue("PMConfig", "FTPAddr", "");
                }
                return this.ftpAddrPM;
            }
        }

        public string FTPUserPM
        {
            get
            {
                if (string.IsNullOrEmpty(this.ftpuserPM))
                {
                    // The key is the lower-case ftpuser. Lookups ignore case, so FTPUser in the
                    // file also matches.
                    this.ftpuserPM = ReadValue("PMConfig", "ftpuser", "");
                }
                return this.ftpuserPM;
            }
        }

        public string FTPPwdPM
        {
            get
            {
                if (string.IsNullOrEmpty(this.ftppwdPM))
                {
                    this.ftppwdPM = ReadValue("PMConfig", "FTPPwd", "");
                }
                return this.ftppwdPM;
            }
        }
        public string SharAddrPM
        {
            get
            {
                if (string.IsNullOrEmpty(this.sharAddrPM))
                {
                    this.sharAddrPM = ReadValue("PMConfig", "SharAddr", "");
                }
                return this.sharAddrPM;
            }
        }

        public string SharUserPM
        {
            get
            {
                if (string.IsNullOrEmpty(this.sharuserPM))
                {
                    this.sharuserPM = ReadValue("PMConfig", "SharUser", "");
                }
                return this.sharuserPM;
            }
        }

        public string SharPwdPM
        {
            get
            {
                if (string.IsNullOrEmpty(this.sharpwdPM))
                {
                    this.sharpwdPM = ReadValue("PMConfig", "SharPwd", "");
                }
                return this.sharpwdPM;
            }
        }

        public string LocalPMBelvelinPath
        {
            get
            {
                if (string.IsNullOrEmpty(this.localPMBelvelinPath))
                {
                    this.localPMBelvelinPath = ReadValue("PMConfig", "LocalPMBelvelinPath", "");
                }
                return this.localPMBelvelinPath;
            }
        }
        #endregion
        #region KJL专属

        /// <summary>订单保存导出和上传直接保存的方式(临时方案解决进度问题)</summary>
        public int DockSaveType
        {
            get
            {
                // Read again on every access with an empty default. The result of ConvertToInt
                // replaces the field each time.
                dockSaveType = ConvertData.ConvertToInt(ReadValue("KJLConfig", "DockSaveType", ""));
                return dockSaveType;
            }
        }
        public bool? IsSaveSrv
        {
            get
            {
                // The same read-every-time pattern for KJLConfig/IsSaveSrv.
                isSaveSrv = ConvertData.ConvertToBool(ReadValue("KJLConfig", "IsSaveSrv", ""));
                return isSaveSrv;
            }
        }        
        public string FTPAddr1KJL
        {
            get
            {
                if (string.IsNullOrEmpty(this.ftpAddr1KJL))
                {
                    // KJLConfig has numbered address pairs, FTPAddr1 and FTPAddr2 and SharAddr1
                    // and SharAddr2, each cached on its own. Each of the user and password keys
                    // appears only once.
                    this.ftpAddr1KJL = ReadValue("KJLConfig", "FTPAddr1", "");
                }
                return this.ftpAddr1KJL;
            }
        }

        public string FTPUserKJL
        {
            get
            {
                if (string.IsNullOrEmpty(this.ftpuserKJL))
                {
                    this.ftpuserKJL = ReadValue("KJLConfig", "FTPUser", "");
                }
                return this.ftpuserKJL;
            }
        }

        public string FTPPwdKJL
        {
            get
            {
                if (string.IsNullOrEmpty(this.ftppwdKJL))
                {
                    this.ftppwdKJL = ReadValue("KJLConfig", "FTPPwd", "");
                }
                return this.ftppwdKJL;
            }
        }
        public string SharAddr1KJL
        {
            get
            {
                if (string.IsNullOrEmpty(this.sharAddr1KJL))
                {
                    this.sharAddr1KJL = ReadValue("KJLConfig", "SharAddr1", "");
                }
                return this.sharAddr1KJL;
            }
        }

        public string SharUserKJL
        {
            get
            {
                if (string.IsNullOrEmpty(this.sharuserKJL))
                {
                    this.sharuserKJL = ReadValue("KJLConfig", "SharUser", "");
                }
                return this.sharuserKJL;
            }
        }

        public string SharPwdKJL
        {
            get
            {
                if (string.IsNullOrEmpty(this.sharpwdKJL))
                {
                    this.sharpwdKJL = ReadValue("KJLConfig", "SharPwd", "");
                }
                return this.sharpwdKJL;
            }
        }
        public string FTPAddr2KJL
        {
            get
            {
                if (string.IsNullOrEmpty(this.ftpAddr2KJL))
                {
                    this.ftpAddr2KJL = ReadValue("KJLConfig", "FTPAddr2", "");
                }
                return this.ftpAddr2KJL;
            }
        }
        public string SharAddr2KJL
        {
            get
            {
                if (string.IsNullOrEmpty(this.sharAddr2KJL))
                {
                    this.sharAddr2KJL = ReadValue("KJLConfig", "SharAddr2", "");
                }
                return this.sharAddr2KJL;
            }
        }
        public string LocalKJLBelvelinPath
        {
            get
            {
                if (string.IsNullOrEmpty(this.localKJLBelvelinPath))
                {
                    // KJLConfig/LocalKJLBelvelinPath. It is a separate entry from
                    // LocalPMBelvelinPath in PMConfig.
                    this.localKJLBelvelinPath = ReadValue("KJLConfig", "LocalKJLBelvelinPath", "");
                }
                return this.localKJLBelvelinPath;
            }
        }

        public string WebApiUrl
        {
            get
            {
                if (string.IsNullOrEmpty(this.webApiUrl))
                {
                    // The four WebApi values come from KJLConfig, and each is cached
                    // independently.
                    this.webApiUrl = ReadValue("KJLConfig", "WebApiUrl", "");
                }
                return this.webApiUrl;
            }
        }

        public string WebApiMethod
        {
            get
            {
                if (string.IsNullOrEmpty(this.webApiMethod))
                {
                    this.webApiMethod = ReadValue("KJLConfig", "WebApiMethod", "");
                }
                return this.webApiMethod;
            }
        }

        public string WebApiAppKey
        {
            get
            {
                if (string.IsNullOrEmpty(this.webApiAppKey))
                {
                    this.webApiAppKey = ReadValue("KJLConfig", "WebApiAppKey", "");
                }
                return this.webApiAppKey;
            }
        }
        public string WebApiPrivateKey
        {
            get
            {
                if (string.IsNullOrEmpty(this.webApiPrivateKey))
                {
                    this.webApiPrivateKey = ReadValue("KJLConfig", "WebApiPrivateKey", "");
                }
                return this.webApiPrivateKey;
            }
        }

        public string ExportUser
        {
            get
            {
                if (string.IsNullOrEmpty(this.exportUser))
                {
                    // ExportUser and ExportPwd sit in the KJL region but read section ExportInfo.
                    this.exportUser = ReadValue("ExportInfo", "ExportUser", "");
                }
                return this.exportUser;
            }
        }

        public string ExportPwd
        {
            get
            {
                if (string.IsNullOrEmpty(this.exportPwd))
                {
                    this.exportPwd = ReadValue("ExportInfo", "ExportPwd", "");
                }
                return this.exportPwd;
            }
        }

        public bool? CADCheck
        {
            get
            {
                // CADCheck, ProcessCheck, PackageCheck and IPDCheck read ExportInfo on every
                // access with an empty default, so their earlier field values are never used as
                // fallbacks.
                cadCheck = ConvertData.ConvertToBool(ReadValue("ExportInfo", "CADCheck", ""));
                return cadCheck;
            }
        }

        public bool? ProcessCheck
        {
            get
            {
                processCheck = ConvertData.ConvertToBool(ReadValue("ExportInfo", "ProcessCheck", ""));
                return processCheck;
            }
        }
        public bool? PackageCheck
        {
            get
            {
                packageCheck = ConvertData.ConvertToBool(ReadValue("ExportInfo", "PackageCheck", ""));
                return packageCheck;
            }
        }
        public bool? IPDCheck
        {
            get
            {
                ipdCheck = ConvertData.ConvertToBool(ReadValue("ExportInfo", "IPDCheck", ""));
                return ipdCheck;
            }
        }
        public string CADFormat
        {
            get
            {
                if (string.IsNullOrEmpty(this.cadFormat))
                {
                    // Cached ExportInfo text, like PackageFormat, CADAddr and ProcessAddr below.
                    this.cadFormat = ReadValue("ExportInfo", "CADFormat", "");
                }
                return this.cadFormat;
            }
        }

        public string ProcessFormat
        {
            get
            {
                if (string.IsNullOrEmpty(this.processFormat))
                {
                    this.processFormat = ReadValue("ExportInfo", "ProcessFormat", "");
                }
                return this.processFormat;
            }
        }
        public string PackageFormat
        {
            get
            {
                if (string.IsNullOrEmpty(this.packageFormat))
                {
                    this.packageFormat = ReadValue("ExportInfo", "PackageFormat", "");
                }
                return this.packageFormat;
            }
        }
        public string CADAddr
        {
            get
            {
                if (string.IsNullOrEmpty(this.cadAddr))
                {
                    this.cadAddr = ReadValue("ExportInfo", "CADAddr", "");
                }
                return this.cadAddr;
            }
        }

        public string ProcessAddr
        {
            get
            {
                if (string.IsNullOrEmpty(this.processAddr))
                {
                    // The last of the cached ExportInfo getters. An empty value is read again on
                    // every access.
                    this.processAddr = ReadValue("ExportInfo", "ProcessAddr", "");
                }
                return this.processAddr;
            }
        }

        #endregion KJL专属
    }
}
