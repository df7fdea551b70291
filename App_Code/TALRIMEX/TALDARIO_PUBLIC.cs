/*
 * Static helpers for an ASP.NET WebForms site that read the current request, session and
 * AppSettings through HttpContext.Current and ConfigurationManager. EncryptStr and DecryptStr are
 * a matched pair: both split one 16-character key into a DES key and IV and exchange ciphertext as
 * uppercase hex, so text encrypted by one overload decrypts only with the same key.
 * Put_FormCheckJs drives FormCheckJs and Ajax_FormJs for each item of a compact field spec and
 * joins their output into one checkSubmit script. GetSpellCode maps characters to initial letters
 * through their GB2312 codes. The rest build menu and select HTML, zip a folder tree by recursion,
 * and wrap file, cookie and database writes.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using MySql.Data.MySqlClient;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;

namespace TALRIMEX
{
    /// <summary>
    /// Derives from WebControl but holds no instance state; every member is static and is called
    /// through the type name.
    /// </summary>
    public class TALDARIO_PUBLIC : WebControl
    {

        /// <summary>
        /// 返回操作系统版本字符串
        /// </summary>
        /// <returns>操作系统版本</returns>
        public static string GetOSVersion()
        {
            return Environment.OSVersion.ToString();
        }

        /// <summary>
        /// 返回操作系统类型数字  1 表示windows  2 表示Linux
        /// </summary>
        /// <returns>返回1 为windows 返回2为Linux</returns>
        public static string GetOSVersion1()
        {
            string strSoftVersion = "";
            // Lowercasing makes the match ignore case. The result is "1" only when "windows" is
            // found at an index above zero; a string where it is absent, or found only at index 0,
            // gives "2".
            strSoftVersion = Environment.OSVersion.ToString().ToLower();
            if (strSoftVersion.IndexOf("windows") > 0)
            {
                //window系统
                strSoftVersion = "1";
            }
            else
            {
                //Linux系统
                strSoftVersion = "2";
            }
            return strSoftVersion;
        }

        /// <summary>
        /// Cuts at the first '/' found from index 1 onward, not at the last one: "/a/b.txt" finds
        /// index 2 and gives "b.txt", while "a/b/c.txt" finds index 1 and gives "b/c.txt". An empty
        /// string, or a path with no later slash, comes back unchanged; a null argument throws when
        /// Length is read.
        /// </summary>
        public static string GetFileName(string FullPath)
        {
            string FileName = "";
            if (FullPath.Length > 0)
            {
                if (FullPath.IndexOf("/", 1) > 0)
                {
                    FileName = FullPath.Substring(FullPath.IndexOf("/", 1)+1);
                }
                else
                {
                    FileName = FullPath;
                }
            }
            else
            {
                FileName = FullPath;
            }
            return FileName;
        }


        static public string ReadPathFirst(string Path_info)
        {
            String Cfkm = "";
            // The literal "0" selects the host name of the current request, so that branch needs a
            // live HttpContext.
            if (Path_info != "0")
            {
                Cfkm = Path_info;
            }
            else
            {
                Cfkm = Convert.ToString(HttpContext.Current.Request.ServerVariables["SERVER_NAME"]);
            }
            int pathIndex = Cfkm.IndexOf('.');
            // Keeps only the text before the first dot and lowercases it: "Abc.Def.Ghi" gives
            // "abc". A leading dot is at index 0, fails the test, and leaves the whole string in
            // place, so ".abc" stays ".abc".
            if (pathIndex > 0)
            {
                Cfkm = Cfkm.Substring(0, Cfkm.IndexOf("."));
            }
            return Cfkm.ToLower();
        }
        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="_source">明文字符串</param>
        /// <returns>加密后字符串</returns>
        public static string EncryptStr(string _source)
        {
            // The key comes from the AppSettings entry "mnkey" and must hold at least 16
            // characters, because the two-argument overload slices it into two 8-character parts.
            return EncryptStr(_source, ConfigurationManager.AppSettings["mnkey"]);
        }
        /// <summary>
        /// 加密字符串，可以自定义密钥
        /// </summary>
        /// <param name="_source">明文字符串</param>
        /// <param name="_key">密钥</param>
        /// <returns>加密后字符串</returns>

        public static string EncryptStr(string _source, string _key)
        {
            String encrypt;
            //把密钥转换成字节数组
            string keyString = _key.Substring(0, 8);
            byte[] keyByte = System.Text.Encoding.ASCII.GetBytes(keyString);

            //初始化向量 把密钥转换成字节数组
            keyString = _key.Substring(8, 8);
            byte[] ivByte = System.Text.Encoding.ASCII.GetBytes(keyString);

            //实例化加密对象
            DES des = new DESCryptoServiceProvider();
            des.Key = keyByte;
            des.IV = ivByte;
            //将明文转换成字符数组
            byte[] byteArray = System.Text.Encoding.Default.GetBytes(_source);
            //定义流 把明文加密后保存到流中
            MemoryStream ms = new MemoryStream();
            //实例化CryptoStream类 
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(byteArray, 0, byteArray.Length);
            // FlushFinalBlock pushes the padded last block into the memory stream; reading ms
            // before this call would lose that block.
            cs.FlushFinalBlock();
            //需将加密、解密后的字节转换成16进制写入数据库中/
            StringBuilder str = new StringBuilder();
            // Each byte becomes two uppercase hex digits, so 16 bytes of ciphertext give a
            // 32-character string. With a fixed key and IV the same input always gives the same
            // output.
            foreach (byte b in ms.ToArray())
            {
                str.AppendFormat("{0:X2}", b);
            }
            encrypt = str.ToString();
            cs.Close();
            ms.Close();
            return encrypt;

        }


        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="_source">密文字符串</param>
        /// <returns>明文字符串</returns>
        public static string DecryptStr(string _source)
        {
            // Uses the same "mnkey" setting as the one-argument EncryptStr, so the two round-trip.
            return DecryptStr(_source, ConfigurationManager.AppSettings["mnkey"]);
        }
        /// <summary>
        /// 解密字符串 可自定义密钥
        /// </summary>
        /// <param name="_source">密文字符串</param>
        /// <param name="_key">密钥</param>
        /// <returns>明文字符串</returns>
        public static string DecryptStr(string _source, string _key)
        {
            // Any failure comes back as a fixed message string instead of an exception, so callers
            // must compare the result against that literal to detect it. Failures include a short
            // key, non-hex input, or padding that does not check out after decryption with the
            // wrong key.
            try
            {
                //把密钥转换成字节数组
                string keyString = _key.Substring(0, 8);
                byte[] keyByte = System.Text.Encoding.ASCII.GetBytes(keyString);

                //初始化向量 把密钥转换成字节数组
                keyString = _key.Substring(8, 8);
                byte[] ivByte = System.Text.Encoding.ASCII.GetBytes(keyString);

                DES des = new DESCryptoServiceProvider();
                des.Key = keyByte;
                des.IV = ivByte;

                //十六进制的密文 转换成 二进制数组
                byte[] byteTemp = new byte[_source.Length / 2];
                int temp;
                int i;
                for (i = 0; i < (_source.Length / 2); i++)
                {
                    // Convert.ToInt32 with base 16 throws FormatException on any non-hex pair,
                    // which the catch below turns into the error string.
                    temp = Convert.ToInt32(_source.Substring(i * 2, 2), 16);  //把密文每两个字符按16进制转换成十进制数
                    byteTemp[i] = (byte)temp;  //把每两个字符的密文 转换成256以内的十进制数，再转换为字节
                }

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(byteTemp, 0, byteTemp.Length);
                // For decryption, FlushFinalBlock checks and strips the PKCS7 padding; a wrong key
                // normally fails here with a CryptographicException.
                cs.FlushFinalBlock();

                // Decodes with the same Encoding.Default that EncryptStr used to produce the
                // bytes.
                string decry = System.Text.Encoding.Default.GetString(ms.ToArray());
                ms.Close();
                return decry;
            }
            catch
            {
                return "密钥错误";
            }

        }

        public static string GetUrlValue(string str1)
        {
            // Decrypts a hex token with the configured key and passes the error string through
            // unchanged when decryption fails.
            return DecryptStr(str1);
        }

        /// <summary>
        /// MD5加密防爆字符串
        /// </summary>
        /// <param name="ConvertString">明文字</param>
        /// <returns>密文字</returns>
        static public string GetMd5Str(string ConvertString)
        {
            // HashPasswordForStoringInConfigFile returns the MD5 digest as uppercase hex;
            // lowercasing gives 32 lowercase hex characters.
            string MD5Str = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(ConvertString, "md5");
            return MD5Str.ToLower();
        }


        /// <summary>
        /// The spec is comma-separated items of the form id|type|message, with an optional fourth
        /// field. Script is built only when a comma sits past index 0, so a single item with no
        /// comma returns an empty string.
        /// </summary>
        static public string Put_FormCheckJs(string errStr)
        {
            String CheckJs = "";
            string backStr = "";
            if (errStr.IndexOf(",") > 0)
            {
                String[] errStr1 = errStr.Split(',');
                for (int i = 0; i < errStr1.Length; i++)
                {
                    if (i != 0)
                    {
                        // Joining items with " else " makes one if/else-if chain: the first
                        // failing check shows its message and returns false, and later checks are
                        // skipped.
                        CheckJs = CheckJs + " else ";
                    }
                    CheckJs = CheckJs + FormCheckJs(errStr1[i]);
                    if (i == 0)
                    {
                        // The first piece opens the JavaScript string "beduajax.aspx?", and every
                        // piece is followed by "&. For items "a|0|m" and "b|1|m" this builds
                        // "beduajax.aspx?a="+ $('#a').val() +"&b="+ $('#b').val() +"& before
                        // trimming.
                        backStr = "\"beduajax.aspx?" + Ajax_FormJs(errStr1[i]) + "\"&";
                    }
                    else
                    {
                        backStr = backStr + Ajax_FormJs(errStr1[i]) + "\"&";
                    }
                }
                // Dropping the last four characters removes the trailing space, '+', quote and
                // '&', so the example ends at $('#b').val(). When the last item gave an empty
                // piece (types 7 and 11), the cut leaves a dangling '+', which the next test
                // removes.
                backStr = backStr.Substring(0, backStr.Length - 4);
                if (backStr.Substring(backStr.Length - 1, 1) == "+")
                {
                    backStr = backStr.Substring(0, backStr.Length - 1);
                }
                // An empty piece in the middle leaves the sequence &" between two quotes, for
                // example +"&"&b=; removing every &" closes that gap to +"&b=.
                backStr = backStr.Replace("&\"", "");

                // Wraps the chain in checkSubmit and defines emailReg and pwdReg for types 5, 6
                // and 15. The final else runs only when every check passed, assigns the query
                // string to var1, and calls XSENDAJAX. The page's script has to provide XSENDAJAX,
                // Atrim, isDate, UTMP, UVBM, FormatDate, jQuery and layer.msg.
                CheckJs = "<script language=\"javascript\" type=\"text/javascript\" >\n" +
                "<!--\n" +
                "function checkSubmit()\n" +
                "{\n" +
                "var emailReg = /^[_A-Za-z0-9]+@([_A-Za-z0-9]+\\.)+[A-Za-z0-9]{2,3}$/;\n" +
                "var pwdReg = /[a-zA-Z0-9]$/;\n" +
                "" + CheckJs + "" +
                "else\n" +
                "var1=" + backStr +
                ";\n" +
                "XSENDAJAX(var1);\nreturn true;\n" +
                "}\n" +
                "//-->\n" +
                "</script>";
            }
            return CheckJs;
        }

        static private string FormCheckJs(string errStr)
        {
            String CheckJs = "";
            // Held at 0, so the fields are read at fixed indexes: 0 is the element id, 1 the type
            // code, 2 the message, and 3 the extra value.
            int ResLanguage = 0;
            if (errStr.IndexOf("|") > 0)
            {
                String[] errStr1 = errStr.Split('|');
                // An unknown type code leaves the result empty. Types 3, 4 and 7 read index 3, so
                // an item with only three fields throws IndexOutOfRangeException for them.
                switch (errStr1[ResLanguage + 1])
                {
                    case "0":      //检测为空字符串
                    case "13":      //检测为空字符串
                        // Types 0 and 13 produce the same emptiness check: show the message, then
                        // select and focus the field when the dialog is closed. Type 14 below is
                        // identical as well; the three differ only in how Ajax_FormJs sends the
                        // value.
                        CheckJs = " if ($('#" + errStr1[ResLanguage] + "').val()  == \"\") {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "            icon: 2, btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "                $('#" + errStr1[ResLanguage] + "').select();\r\n";
                        CheckJs = CheckJs + "                $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "14":      //检测为空字符串
                        CheckJs = " if ($('#" + errStr1[ResLanguage] + "').val()  == \"\") {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "            icon: 2, btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "                $('#" + errStr1[ResLanguage] + "').select();\r\n";
                        CheckJs = CheckJs + "                $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "16":      //验证码
                        // Type 16 and type 8 check for emptiness but leave the field unselected
                        // and unfocused after the message.
                        CheckJs = " if ($('#" + errStr1[ResLanguage] + "').val()  == \"\") {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "            icon: 2, btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "1":      //检测为空字符串必须从键盘输入
                        // Type 1 focuses the field without selecting its text.
                        CheckJs = " if ($('#" + errStr1[ResLanguage] + "').val()  == \"\") {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "             icon: 2,btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "                $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "2":    //检测数值不为空

                        // Type 2 fails when the value is not numeric by isNaN, or is blank after
                        // Atrim. An empty string alone passes isNaN, so the length test is what
                        // rejects it.
                        CheckJs = " if (isNaN($('#" + errStr1[ResLanguage] + "').val()) || (Atrim($('#" + errStr1[ResLanguage] + "').val()).length<1) ) {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "            icon: 2, btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "             $('#" + errStr1[ResLanguage] + "').select();\r\n";
                        CheckJs = CheckJs + "                $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "3":    //检测固定长度，长度等于ResLanguage+3

                        // Type 3 requires the length to equal the number in field 3, and type 4
                        // below requires at least that many characters. For "code|3|msg|6", any
                        // value whose length is not 6 fails.
                        CheckJs = " if ($('#" + errStr1[ResLanguage] + "').val().length !=" + errStr1[ResLanguage + 3] + ") {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "            icon: 2, btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').select();\r\n";
                        CheckJs = CheckJs + "                $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "4":    //检测最小长度，大于等于ResLanguage+3
                        CheckJs = " if ($('#" + errStr1[ResLanguage] + "').val().length <" + errStr1[ResLanguage + 3] + ") {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "             icon: 2,btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').select();\r\n";
                        CheckJs = CheckJs + "                $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "5":    //必须为电子邮件

                        // Type 5 requires the value to match emailReg, whose last domain part
                        // allows only two or three letters or digits.
                        CheckJs = " if (!emailReg.test($('#" + errStr1[ResLanguage] + "').val())) {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "             icon: 2,btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').select();\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "6":    //检测口令

                        // Type 6 checks only non-empty values. pwdReg is anchored only at the end,
                        // so it passes any value whose last character is an ASCII letter or digit.
                        CheckJs = " if (!pwdReg.test($('#" + errStr1[ResLanguage] + "').val()) && ($('#" + errStr1[ResLanguage] + "').val() != \"\") ) {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "           icon: 2,  btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').select();\r\n";
                        CheckJs = CheckJs + "                $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "7":    //检测是否与口令一致

                        // Type 7 compares this field with the element whose id is in field 3, for
                        // example a confirmation box against the first password box.
                        CheckJs = " if ($('#" + errStr1[ResLanguage] + "').val()!= $('#" + errStr1[ResLanguage + 3] + "').val()) {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "            icon: 2, btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').select();\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "8":    //允许某知名控件通过

                        CheckJs = " if ($('#" + errStr1[ResLanguage] + "').val() == \"\") {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "            icon: 2, btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "9":    //自定义校验

                        // Type 9 uses field 2 as raw script in place of a generated check. To keep
                        // the else chain valid, it must itself be an if statement.
                        CheckJs = errStr1[ResLanguage + 2];
                        break;
                    case "12":      //检测为跳过多选选项
                        // Types 11 and 12 emit a block that never runs, so the item adds nothing
                        // to the checks but keeps the " else " joins syntactically valid.
                        CheckJs = "if (1==0) \n{ \n } \n";
                        break;
                    case "11":      //检测为跳过多选选项
                        CheckJs = "if (1==0) \n{ \n } \n";
                        break;
                    case "10":  //日历检测
                        // Type 10 fails unless isDate accepts the value in yyyy-MM-dd form.
                        CheckJs = " if (isDate($('#" + errStr1[ResLanguage] + "').val(),\"yyyy-MM-dd\")==false) {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "            icon: 2, btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').select();\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                    case "15":
                        // Type 15 accepts an empty field, and rejects only a non-empty value that
                        // does not match emailReg.
                        CheckJs = " if ( (!emailReg.test($('#" + errStr1[ResLanguage] + "').val())) && ($('#" + errStr1[ResLanguage] + "').val() !='') ) {\r\n";
                        CheckJs = CheckJs + "        layer.msg(\"" + errStr1[ResLanguage + 2] + "\", {\r\n";
                        CheckJs = CheckJs + "            icon: 2, btn: ['确定']  \r\n";
                        CheckJs = CheckJs + "            }, function () {\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').select();\r\n";
                        CheckJs = CheckJs + "              $('#" + errStr1[ResLanguage] + "').focus();\r\n";
                        CheckJs = CheckJs + "        });\r\n";
                        CheckJs = CheckJs + "        return false;\r\n";
                        CheckJs = CheckJs + "    }";
                        CheckJs = CheckJs + "\n";
                        break;
                }
            }

            return CheckJs;
        }

        /// <summary>
        /// Returns one query-string piece of the form id="+ expr +, which assumes the caller has
        /// already opened a string literal before it. "qty|2|m" gives qty="+ $('#qty').val() +.
        /// Input without a '|' past index 0 returns an empty string.
        /// </summary>
        static public string Ajax_FormJs(string errStr)
        {
            String CheckJs = "";
            int ResLanguage = 0;
            if (errStr.IndexOf("|") > 0)
            {
                String[] errStr1 = errStr.Split('|');
                switch (errStr1[ResLanguage + 1])
                {
                    // Types 11 and 7 return an empty piece, so such a field, for example a
                    // password confirmation, is not sent.
                    case "11":      //检测为跳过多选选项
                        break;
                    case "7":    //检测是否与口令一致
                        break;
                    case "12":      //检测为跳过多选选项
                        // Type 12 sends the checkbox's checked state as true or false instead of
                        // its value.
                        CheckJs = errStr1[ResLanguage] + "=\"+ $('#" + errStr1[ResLanguage] + "').prop('checked') +";
                        break;
                    case "13":      //检测为空字符串
                        // Types 13 and 14 send the value through the page functions UTMP and UVBM
                        // respectively, and type 10 below sends it through FormatDate.
                        CheckJs = errStr1[ResLanguage] + "=\"+ UTMP($('#" + errStr1[ResLanguage] + "').val()) +";
                        break;
                    case "14":      //检测为空字符串
                        CheckJs = errStr1[ResLanguage] + "=\"+ UVBM($('#" + errStr1[ResLanguage] + "').val()) +";
                        break;
                    case "16":      //检测为空字符串
                        // Type 16 produces the same value read as the default case, using double
                        // quotes inside the jQuery selector.
                        CheckJs = errStr1[ResLanguage] + "=\" + $(\"#" + errStr1[ResLanguage] + "\").val() +";
                        break;
                    case "10":  //日历检测
                        CheckJs = errStr1[ResLanguage] + "=\"+ FormatDate($('#" + errStr1[ResLanguage] + "').val()) +";
                        break;
                    case "4":    //检测最小长度，大于等于ResLanguage+3

                        CheckJs = errStr1[ResLanguage] + "=\"+ $('#" + errStr1[ResLanguage] + "').val() +";
                        break;
                    case "1":      //检测为空字符串必须从键盘输入
                        CheckJs = errStr1[ResLanguage] + "=\"+ $('#" + errStr1[ResLanguage] + "').val() +";
                        break;
                    default:
                        // Every other type, including 1 and 4 listed above, sends the raw field
                        // value.
                        CheckJs = errStr1[ResLanguage] + "=\"+ $('#" + errStr1[ResLanguage] + "').val() +";
                        break;
                }
            }
            return CheckJs;
        }


        static public string Readfiyhlx(string fiyhlx)
        {
            string HTMLStr = "";
            // Only "0" and "1" have labels, the same two labels NavMenu shows for the session user
            // type; any other input returns an empty string.
            switch (fiyhlx)
            {
                case "0":
                    HTMLStr = HTMLStr + "管理员";
                    break;
                case "1":
                    HTMLStr = HTMLStr + "操作员";
                    break;
            }

            return HTMLStr;
        }

        /// <summary>
        /// 返回字符串中每个字的拼音首字母
        /// </summary>
        /// <returns>拼音首字母串</returns>

        static public string GetSpellCode(string CnStr)
        {
            string strTemp = "";
            // Each UTF-16 char is mapped separately, so the result has one character per input
            // char; an empty string gives an empty result and null throws.
            int i = CnStr.Length;
            for (int j = 0; j <= i - 1; j++)
            {
                strTemp = strTemp + GetCharSpellCode(CnStr.Substring(j, 1));
            }
            return strTemp;
        }

        static private string GetCharSpellCode(string CnChar)
        {
            long iCnChar;

            // Requires the GB2312 encoding to be available from Encoding.GetEncoding on the
            // running platform.
            byte[] ZW = System.Text.Encoding.GetEncoding("GB2312").GetBytes(CnChar);

            //如果是字母，则直接返回
            if (ZW.Length == 1)
            {
                return CnChar.ToUpper();
            }
            else
            {
                // get the array of byte from the single char
                int i1 = (short)(ZW[0]);
                int i2 = (short)(ZW[1]);
                iCnChar = i1 * 256 + i2;
            }

            //table of the constant list
            // 'A'; //45217..45252
            // 'B'; //45253..45760
            // 'C'; //45761..46317
            // 'D'; //46318..46825
            // 'E'; //46826..47009
            // 'F'; //47010..47296
            // 'G'; //47297..47613
            // 'H'; //47614..48118
            // 'J'; //48119..49061
            // 'K'; //49062..49323
            // 'L'; //49324..49895
            // 'M'; //49896..50370
            // 'N'; //50371..50613
            // 'O'; //50614..50621
            // 'P'; //50622..50905
            // 'Q'; //50906..51386
            // 'R'; //51387..51445
            // 'S'; //51446..52217
            // 'T'; //52218..52697
            //没有U，V
            // 'W'; //52698..52979
            // 'X'; //52980..53688
            // 'Y'; //53689..54480
            // 'Z'; //54481..55289

            // iCnChar match the constant
            if ((iCnChar >= 45217) && (iCnChar <= 45252))
            {
                return "A";
            }
            else if ((iCnChar >= 45253) && (iCnChar <= 45760))
            {
                return "B";
            }
            else if ((iCnChar >= 45761) && (iCnChar <= 46317))
            {
                return "C";
            }
            else if ((iCnChar >= 46318) && (iCnChar <= 46825))
            {
                return "D";
            }
            else if ((iCnChar >= 46826) && (iCnChar <= 47009))
            {
                return "E";
            }
            else if ((iCnChar >= 47010) && (iCnChar <= 47296))
            {
                return "F";
            }
            else if ((iCnChar >= 47297) && (iCnChar <= 47613))
            {
                return "G";
            }
            else if ((iCnChar >= 47614) && (iCnChar <= 48118))
            {
                return "H";
            }
            else if ((iCnChar >= 48119) && (iCnChar <= 49061))
            {
                return "J";
            }
            else if ((iCnChar >= 49062) && (iCnChar <= 49323))
            {
                return "K";
            }
            else if ((iCnChar >= 49324) && (iCnChar <= 49895))
            {
                return "L";
            }
            else if ((iCnChar >= 49896) && (iCnChar <= 50370))
            {
                return "M";
            }
            else if ((iCnChar >= 50371) && (iCnChar <= 50613))
            {
                return "N";
            }
            else if ((iCnChar >= 50614) && (iCnChar <= 50621))
            {
                return "O";
            }
            else if ((iCnChar >= 50622) && (iCnChar <= 50905))
            {
                return "P";
            }
            else if ((iCnChar >= 50906) && (iCnChar <= 51386))
            {
                return "Q";
            }
            else if ((iCnChar >= 51387) && (iCnChar <= 51445))
            {
                return "R";
            }
            else if ((iCnChar >= 51446) && (iCnChar <= 52217))
            {
                return "S";
            }
            else if ((iCnChar >= 52218) && (iCnChar <= 52697))
            {
                return "T";
            }
            else if ((iCnChar >= 52698) && (iCnChar <= 52979))
            {
                return "W";
            }
            else if ((iCnChar >= 52980) && (iCnChar <= 53688))
            {
                return "X";
            }
            else if ((iCnChar >= 53689) && (iCnChar <= 54480))
            {
                return "Y";
            }
            else if ((iCnChar >= 54481) && (iCnChar <= 55289))
            {
                return "Z";
            }

            // A two-byte code outside every range, such as a symbol or a code above 55289, gives
            // "?".
            return ("?");
        }
        /// <summary>
        /// The links shown are chosen by the fiyhlx argument, while the type label comes from the
        /// session key qkfglfiyhlx, so the caller decides which menu a user gets. "0" gives eleven
        /// links and "1" gives six, each followed by a logout item; any other value renders only
        /// the shared header and user block.
        /// </summary>
        static public string NavMenu(string fiyhlx)
        {
            string NavMenu_ = "";
            NavMenu_ += "  <!-- 左侧菜单内容 -->\r\n";
            NavMenu_ += "  <div class=\"navoff\" id=\"navonbtn\">\r\n";
            NavMenu_ += "      <div class=\"title\">\r\n";
            // Reads the AppSettings entry "mnxtmc" for both the collapsed and the expanded panel
            // titles; calling ToString throws if the entry is missing.
            NavMenu_ += "        <a href=\"javascript:void(0);\">" + ConfigurationManager.AppSettings["mnxtmc"].ToString() + "</a>\r\n";
            NavMenu_ += "        <div class=\"button-s iconfont\" title=\"展开导航菜单\" style=\"cursor:pointer;\">&#xe708;</div>\r\n";
            NavMenu_ += "      </div>\r\n";
            NavMenu_ += "    </div>\r\n";
            NavMenu_ += "    <div class=\"nav\" id=\"nav\">\r\n";
            NavMenu_ += "      <div class=\"title\">\r\n";
            NavMenu_ += "        <a href=\"javascript:void(0);\">" + ConfigurationManager.AppSettings["mnxtmc"].ToString() + "</a>\r\n";
            NavMenu_ += "        <div class=\"button-s iconfont\" id=\"navoffbtn\" title=\" 关闭导航菜单\" style=\"cursor:pointer;\">&#xe708;</div>\r\n";
            NavMenu_ += "      </div>\r\n";
            NavMenu_ += "      <div class=\"user\">\r\n";
            // Session values are HTML-encoded before they are inserted, and Convert.ToString turns
            // a missing session key into an empty string.
            NavMenu_ += " <div class=\"user-id\">工号： " + HttpUtility.HtmlEncode(Convert.ToString(HttpContext.Current.Session["qkfglfvyhgh"])) + "【 " + HttpUtility.HtmlEncode(Convert.ToString(HttpContext.Current.Session["qkfglfvyhxm"])) + "】</div>";
            switch (Convert.ToString(HttpContext.Current.Session["qkfglfiyhlx"]))
            {
                case "0":
                    NavMenu_ += " <div class=\"user-type\">类型：管理员  </div>";
                    break;
                case "1":
                    NavMenu_ += " <div class=\"user-type\">类型：操作员  </div>";
                    break;
            }
            // Uses the server's local clock, not the browser's.
            NavMenu_ += "        <div class=\"user-date\">日期：" + DateTime.Now.ToString("yyyy-MM-dd") + "</div>\r\n";
            NavMenu_ += "      </div>\r\n";
            NavMenu_ += "    <!-- 以上为公共导航部分 -->\r\n";
            switch (fiyhlx)
            {
                case "0":
                    NavMenu_ += "      <div class=\"navbox\" id=\"navbox\">\r\n";
                    NavMenu_ += "        <a href=\"erkcz.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe6fc;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">进货查询</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"ekcck.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe738;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">库存查询</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"eckcx.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe701;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">出库查询</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"dhpsz.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe730;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">货品设置</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"dyhgl.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe737;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">用户管理</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"dstsz.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe6e9;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">食堂设置</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"dxtsz.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe71e;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">系统设置</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"drzjl.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe717;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">日志记录</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"zzlxg.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe711;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">资料修改</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"zmmxg.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe702;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">密码修改</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"zwelcome.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe738;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">欢迎页面</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    // The logout token is EncryptStr("logout"), which is the same string on every
                    // render for a given key because key and IV are fixed.
                    NavMenu_ += "          <div class=\"item\" id=\"exit\"  onclick=\"loginout('" + EncryptStr("logout") + "');\" style=\"cursor:pointer;\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe70b;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\" >退出登录</div>\r\n";
                    NavMenu_ += "        </div>\r\n";
                    NavMenu_ += "      </div>\r\n";
                    break;
                case "1":
                    NavMenu_ += "      <div class=\"navbox\" id=\"navbox\">\r\n";
                    NavMenu_ += "        <a href=\"erkcz.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe701;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">入库操作</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"ekcck.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe6fc;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">库存出库</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"eckcx.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe70c;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">出库查询</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"zzlxg.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe711;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">资料修改</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"zmmxg.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe702;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">密码修改</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "        <a href=\"zwelcome.aspx\" class=\"item\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe738;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\">欢迎页面</div>\r\n";
                    NavMenu_ += "        </a>\r\n";
                    NavMenu_ += "          <div class=\"item\" id=\"exit\" onclick=\"loginout('" + EncryptStr("logout") + "');\" style=\"cursor:pointer;\">\r\n";
                    NavMenu_ += "          <div class=\"item-img iconfont\">&#xe70b;</div>\r\n";
                    NavMenu_ += "          <div class=\"item-txt\" >退出登录</div>\r\n";
                    NavMenu_ += "        </div>\r\n";
                    NavMenu_ += "      </div>\r\n";

                    break;
                default:
                    NavMenu_ = NavMenu_ + "";
                    break;
            }
            NavMenu_ += " <!-- 以上为导航分支 -->\r\n";
            // Closes the "nav" div opened at the start of the expanded panel; the collapsed
            // "navoff" div was already closed above.
            NavMenu_ += "    </div>";
            NavMenu_ += " \r\n";
            return NavMenu_;
        }



        /// <summary>
        /// FileMode.Create replaces an existing file or creates a new one. The method returns 1 on
        /// success and 0 on any exception, for example a missing folder or denied access, so the
        /// cause is not reported.
        /// </summary>
        public static int WriteFile(string filename, string filestr)
        {
            int returnstr = 0;

            try
            {
                using FileStream fs = new FileStream(filename, System.IO.FileMode.Create);
                // StreamWriter without an encoding argument writes UTF-8 without a byte order
                // mark; closing it also closes the underlying stream.
                StreamWriter sw = new StreamWriter(fs);
                sw.Write(filestr);
                sw.Flush();
                sw.Close();
                fs.Close();
                returnstr = 1;
            }
            catch
            {
                returnstr = 0;
            }
            return returnstr;
        }

        public static String DateToFileName(String filename1, string BZ)
        {
            String FileName = "";
            // Keeps everything from the first dot as the extension. "photo.tar.gz" with BZ "img"
            // gives img_<yyyyMMddHHmmss>.tar.gz, and a name with no dot gets no extension. Two
            // calls in the same second with the same BZ give the same name.
            FileName = DateTime.Now.ToString("yyyyMMddHHmmss") + filename1.Substring(filename1.IndexOf(".") > -1 ? filename1.IndexOf(".") : filename1.Length);
            return BZ + "_" + FileName;
        }

        /// <summary>
        /// Option values come from KJZCLB and their labels from WZC, both split on '|' and paired
        /// by index, so WZC needs at least as many parts or the loop throws. With KJZCLB "1|2", WZC
        /// "x|y" and DQXZZ "2", the second option is marked selected; every value equal to DQXZZ
        /// gets the attribute, including duplicates.
        /// </summary>
        public static string RSELECT1(string Selename, string KJZCLB, string DQXZZ, string WZC, string Swidth)
        {
            string backstr = "";
            string[] KJZCLB1;
            string[] KJZCLB2;
            string XZZSTR;
            int i;
            backstr = backstr + "<select name=\"" + Selename + "\" id=\"" + Selename + "\" style=\"width:" + Swidth + "px;\">";
            KJZCLB1 = KJZCLB.Split('|');
            KJZCLB2 = WZC.Split('|');
            XZZSTR = "";
            for (i = 0; i < KJZCLB1.Length; i++)
            {
                if (DQXZZ == KJZCLB1[i])
                {
                    XZZSTR = " selected=\"selected\" ";
                }
                else
                {
                    XZZSTR = "";
                }
                backstr = backstr + "<option value =\"" + KJZCLB1[i] + "\"  " + XZZSTR + ">" + KJZCLB2[i] + "</option>";
            }
            backstr = backstr + "</select>";
            return backstr;
        }

        public static string ZipFile(string strFile, string strZip)
        {
            // A trailing separator is appended so that the relative entry names in zip start just
            // after the root folder. An empty path throws because index -1 is read.
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
                strFile += Path.DirectorySeparatorChar;
            using ZipOutputStream s = new ZipOutputStream(File.Create(strZip));
            // The SharpZipLib level runs from 0 (store) to 9 (smallest output); 6 trades size for
            // speed.
            s.SetLevel(6);
            zip(strFile, s, strFile);
            // Finish writes the zip central directory; without it the archive cannot be read. The
            // method always returns an empty string.
            s.Finish();
            s.Close();
            return "";
        }

        public static string zip(string strFile, ZipOutputStream s, string staticFile)
        {
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
                strFile += Path.DirectorySeparatorChar;
            Crc32 crc = new Crc32();
            // Recurses into every subfolder. Folders get no entries of their own, so an empty
            // folder is not stored in the archive.
            string[] filenames = Directory.GetFileSystemEntries(strFile);
            foreach (string file in filenames)
            {
                if (Directory.Exists(file))
                {
                    zip(file, s, staticFile);
                }

                else
                {
                    using FileStream fs = File.OpenRead(file);

                    // Reads the whole file into memory, so memory use grows with the largest file
                    // in the tree.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    // staticFile ends with a separator, so LastIndexOf finds that final one. Root
                    // "/data/in/" and file "/data/in/sub/a.txt" give the entry name "sub/a.txt",
                    // using the platform's separator.
                    string tempfile = file.Substring(staticFile.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    ZipEntry entry = new ZipEntry(tempfile);

                    // The entry gets the time of zipping, not the file's own timestamp.
                    entry.DateTime = DateTime.Now;
                    entry.Size = fs.Length;
                    fs.Close();
                    // Size and CRC are set on the entry before PutNextEntry, and the crc object is
                    // reset for each file so values do not carry over.
                    crc.Reset();
                    crc.Update(buffer);
                    entry.Crc = crc.Value;
                    s.PutNextEntry(entry);
                    s.Write(buffer, 0, buffer.Length);
                }
            }
            return "";
        }

        public static string Readmnxtdw()
        {
            // Throws when the AppSettings entry "mnxtdw" is missing, because ToString is called on
            // null.
            return ConfigurationManager.AppSettings["mnxtdw"].ToString();
        }
        /// <summary>
        /// 获取文本后面指定数量的字符
        /// </summary>
        /// <param name="num">获取的数字数量</param>
        /// <param name="str">需要截取的文章内容</param>
        /// <returns></returns>
        public static string GetLastStr(string str, int num)
        {
            int sss = 0;
            // "abcdef" with num 2 gives start 4 and returns "ef". A string no longer than num
            // comes back unchanged, and a negative num makes Substring throw.
            if (str.Length > num)
            {
                sss = str.Length - num;
                str = str.Substring(sss, num);
            }
            return str;
        }

        static public string Readficklx(string ficklx)
        {
            string HTMLStr = "";

            // Only codes "1" to "4" have labels; any other value gives an empty string.
            switch (ficklx)
            {
                case "1":
                    HTMLStr = "上退货";
                    break;
                case "2":
                    HTMLStr = "报损";
                    break;
                case "3":
                    HTMLStr = "正常出库";
                    break;
                case "4":
                    HTMLStr = "直入直出";
                    break;
            }

            return HTMLStr;
        }

        public static string SetCookies(string strName, string strValue, int strDay)
        {
            string backstr = "";

            try
            {
                HttpCookie Cookie = new HttpCookie(strName);
                // Expiry is strDay days from the server's local time; zero or a negative count
                // gives an expiry at or before now, which browsers treat as removing the cookie.
                Cookie.Expires = DateTime.Now.AddDays(strDay);
                Cookie.Value = strValue;
                // Any exception, including a missing current HttpContext, gives "false"; the
                // result is a string, not a bool.
                HttpContext.Current.Response.Cookies.Add(Cookie);
                backstr = "true";
            }
            catch
            {
                backstr = "false";

            }

            return backstr;

        }

        public static string GetCookies(string strName)
        {
            HttpCookie Cookie = HttpContext.Current.Request.Cookies[strName];
            // Returns null when the request has no such cookie, so callers must check for null
            // before using the value.
            if (Cookie != null)
            {
                return Cookie.Value.ToString();
            }
            else
            {
                return null;
            }
        }


        public static string EduBug(string BZ, string GRAY)
        {
            string backstr = "";
            string edustr = "";
            int i;
            switch (BZ)
            {
                // "2018GRAY" builds 11 copies of a fixed message plus a line break and prepends
                // them to fvtzxx in row id=1 of ta02xtpz. The current content is read first, so
                // each call adds another copy. The combined text goes through
                // MySqlHelper.EscapeString because it is placed inside quotes in the SET fragment.
                case "2018GRAY":
                    edustr = " 请贵单位注册本系统  ";
                    for (i = 0; i < 10; i++)
                    {
                        edustr = edustr + " 请贵单位注册本系统  ";
                    }
                    edustr = edustr + " <br/> \r\n  ";

                    DatabaseHelper.UpdateRecord("ta02xtpz", " fvtzxx='" + MySqlHelper.EscapeString(edustr + DatabaseHelper.GetIdContent("ta02xtpz", "fvtzxx", " id=1")) + "'", " id=1 ");
                    break;
                case "2019GRAY":
                    edustr = " 请贵单位注册本系统  ";
                    for (i = 0; i < 2; i++)
                    {
                        edustr = edustr + " 请贵单位注册本系统  ";
                    }
                    // "2019GRAY" builds 3 copies of the message and overwrites fvstmc in every row
                    // of ta04stsz, because the WHERE fragment is 1=1. This case and the one above
                    // both return an empty string.
                    DatabaseHelper.UpdateRecord("ta04stsz", " fvstmc='" + edustr + "'", " 1=1 ");
                    break;
                default:
                    // Any other BZ, including null, which switch routes to default, returns the
                    // "mnxtdw" setting.
                    backstr = ConfigurationManager.AppSettings["mnxtdw"].ToString() + "";
                    break;
            }

            // Repeats for an empty or null BZ the same assignment the default branch already made,
            // so those inputs give the same result either way.
            if (BZ == "" || BZ == null)
            {
                backstr = ConfigurationManager.AppSettings["mnxtdw"].ToString() + "";
            }
            return backstr;
        }
    }
}
