/*
 * Sends text to the remote translation API at baseUrl and turns its JSON reply into display text.
 * Translate signs each request with an MD5 digest from EncryptString. It returns the raw reply
 * body, or null after logging any failure. Either parser can take that reply:
 * GetSimpleContentByJson keeps only the first translated string, and GetAllContentByJson also
 * appends dictionary sections when the reply carries a dict field. Section headings come from
 * LanguageHelper.CurrentPackage, so the built text follows the current language package.
 */
using SoltaRix.Models.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace SoltaRix.Services.VisualizerNavigation
{
    /// <summary>
    /// All members are static, so the class holds no per-instance state, and the credential fields
    /// below are shared by every caller.
    /// </summary>
    public class BaiduTranslateSvc
    {
        /// <summary>
        /// Ends in '?' so Translate can append the query parameters directly after it.
        /// </summary>
        public static string baseUrl = "http://api.fanyi.baidu.com/api/trans/vip/translate?";
        public static string appId = "YOUR_APP_ID";
        public static string secretKey = "YOUR_SECRET_KEY";
        /// <summary>
        /// Translate puts companyAppId in the appid parameter and in the signed string, together
        /// with companyAppsecrectKey. As public static fields they can be reassigned before a call.
        /// </summary>
        public static string companyAppId = "YOUR_COMPANY_APP_ID";
        public static string companyAppsecrectKey = "YOUR_COMPANY_SECRET_KEY";

        /// <summary>
        /// The default language codes are 'en' for the source and 'zh' for the target. The codes go
        /// into the URL unencoded, so they must already be URL-safe. Returns the response body as
        /// text, which is the JSON the two parsers below read, or null on any exception.
        /// </summary>
        public static string Translate(string src, string froms = "en", string tos = "zh")
        {
            try
            {
                string q = src;
                string from = froms;
                string to = tos;

                // The salt is a decimal number from 0 to 99999. The same salt string must appear
                // both in the signed text and in the salt parameter.
                string salt = (new Random()).Next(100000).ToString();
                // The signature covers appid, the raw unencoded text, the salt and the secret, in
                // that order. For text "hello" and salt "4821", the hashed string is companyAppId
                // + "hello4821" + companyAppsecrectKey.
                string sign = EncryptString(companyAppId + q + salt + companyAppsecrectKey);
                // Only q is URL-encoded here, while the sign above was computed over the text
                // before encoding. tts=0 and dict=0 are sent as fixed values.
                string url = baseUrl + "q=" + HttpUtility.UrlEncode(q)
                    + "&from=" + from + "&to=" + to + "&appid=" + companyAppId + "&salt="
                    + salt + "&sign=" + sign + "&tts=0" + "&dict=0";
                HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create(url);
                hwr.Method = "GET";
                hwr.ContentType = "text/html;charset=UTF-8";
                hwr.UserAgent = null;
                // Timeout is in milliseconds, so GetResponse waits up to six seconds. A timeout
                // raises WebException, which the catch turns into null.
                hwr.Timeout = 6000;
                // GetResponse also throws WebException for HTTP error statuses, which likewise
                // ends in the catch block.
                HttpWebResponse hwp = (HttpWebResponse)hwr.GetResponse();
                Stream resStream = hwp.GetResponseStream();
                // A StreamReader built without an encoding argument decodes as UTF-8 unless a byte
                // order mark says otherwise.
                StreamReader sr = new StreamReader(resStream);
                string enco = sr.CurrentEncoding.EncodingName;
                var result = sr.ReadToEnd();
                // Closing the reader also closes the underlying response stream, so the reader
                // must be done with ReadToEnd first.
                sr.Close();
                resStream.Close();
                return result;
            }
            catch (Exception ex)
            {
                // Only the message is logged. Callers get null and have to check for it before
                // handing the result to a parser.
                LogHelper.LogError("baidu Translate error:" + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns the dst of the first trans_result entry. Returns an empty string when the JSON
        /// yields no object or no trans_result list. Any further entries and all dict data are
        /// ignored.
        /// </summary>
        public static string GetSimpleContentByJson(string jsonStr)
        {
            var json = JsonConvert.DeserializeObject<TransResp>(jsonStr);
            string baidutran = "";
            if (json != null && json.trans_result != null)
            {
                baidutran += json.trans_result.FirstOrDefault().dst;
            }
            return baidutran;
        }
        /// <summary>
        /// Builds a multi-line display string in this order: the first translation; then, for a
        /// reply with a dict field, the dictionary part chosen by its lang value; then word forms,
        /// part-of-speech meanings and general knowledge. Lines are indented by two spaces.
        /// </summary>
        public static string GetAllContentByJson(string jsonStr)
        {
            var json = JsonConvert.DeserializeObject<TransResp>(jsonStr);
            string baidutran = "";
            if (json != null && json.trans_result != null)
            {
                // The first line is the translation itself; for example, dst "bonjour" gives "
                // bonjour\n".
                baidutran += "  " + json.trans_result.FirstOrDefault().dst + "\n";
            }
            // dict is held as a loosely typed value, and its ToString text is parsed again below
            // as result_dict.
            if (json != null && json.trans_result != null && json.trans_result.FirstOrDefault().dict != null)
            {
                string dict = json.trans_result.FirstOrDefault().dict.ToString();
                // An empty dict text leaves only the translation line, which is returned as is.
                if (string.IsNullOrEmpty(dict))
                {
                    return baidutran;
                }
                else
                {
                    // Deserializes the dict text into result_dict through a JsonTextReader. A null
                    // result skips every dictionary section.
                    JsonSerializer serialize = new JsonSerializer();
                    TextReader dictTr = new StringReader(dict);
                    JsonReader dictReader = new JsonTextReader(dictTr);
                    result_dict result = (result_dict)serialize.Deserialize(dictReader, typeof(result_dict));

                    if (result != null)
                    {
                        // lang selects the dictionary layout: 0 reads word_result.zdict, 1 reads
                        // word_result.edict, and any other value skips both. simple_means and
                        // general_knowledge below are read whatever the value.
                        int lang = Convert.ToInt32(result.lang);
                        if (lang == 0)
                        {
                            if (result.word_result.zdict != null)
                            {
                                string zdict = result.word_result.zdict.ToString();
                                if (!string.IsNullOrEmpty(zdict))
                                {
                                    // The zdict text is parsed a second time into the zdict type,
                                    // and only detail.means is used.
                                    zdict zd = JsonConvert.DeserializeObject<zdict>(zdict);
                                    if (zd != null && zd.detail != null && zd.detail.means != null && zd.detail.means.Count > 0)
                                    {
                                        string zdictTrans = "";
                                        // Each des becomes its main line, then one line per sub
                                        // entry, then a blank line. For example, main "A" with sub
                                        // ["b","c"] adds "  A\n  b\n  c\n\n".
                                        foreach (means m in zd.detail.means)
                                        {
                                            if (m.exp != null && m.exp.Count > 0)
                                            {
                                                foreach (exp exp in m.exp)
                                                {
                                                    foreach (des des in exp.des)
                                                    {
                                                        zdictTrans += "  " + des.main + "\n";
                                                        foreach (var desstr in des.sub)
                                                        {
                                                            zdictTrans += "  " + desstr + "\n";
                                                        }
                                                        zdictTrans += "\n";
                                                    }
                                                }
                                            }
                                        }
                                        // The extra newline separates this block from the sections
                                        // that follow.
                                        baidutran += zdictTrans + "\n";
                                    }
                                }
                            }
                        }
                        else if (lang == 1 && result.word_result.edict != null)
                        {
                            string edict = result.word_result.edict.ToString();
                            if (!string.IsNullOrEmpty(edict))
                            {
                                // The edict text is parsed again into the edict type. Its item
                                // list feeds three separate accumulators: meanings, examples and
                                // similar words.
                                edict eds = JsonConvert.DeserializeObject<edict>(edict);
                                if (eds != null && eds.item != null && eds.item.Count > 0)
                                {
                                    string edictTrans = "";
                                    string edictMeans = "";
                                    string edictSameMeanWord = "";
                                    // These counters run across every item and every tr_group, so
                                    // numbering continues. For example, groups with two examples
                                    // and then one example give 1., 2. and 3.
                                    int example = 0;
                                    int enMeans = 0;
                                    foreach (var e in eds.item)
                                    {
                                        if (e.tr_group != null && e.tr_group.Count > 0)
                                        {
                                            for (int i = 0; i < e.tr_group.Count; i++)
                                            {
                                                if (e.tr_group[i].example != null && e.tr_group[i].example.Count > 0)
                                                {
                                                    foreach (string es in e.tr_group[i].example)
                                                    {
                                                        // The heading is added once, while the accumulator
                                                        // is still empty. It uses the label from the current
                                                        // language package and ends in CRLF, while the
                                                        // entries end in LF.
                                                        if (string.IsNullOrEmpty(edictTrans))
                                                        {
                                                            edictTrans += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_Example"] + ":\r\n";
                                                        }
                                                        example++;
                                                        edictTrans += "  " + example.ToString() + "." + es + "\n";
                                                    }
                                                }
                                                if (e.tr_group[i].tr != null && e.tr_group[i].tr.Count > 0)
                                                {
                                                    foreach (string es in e.tr_group[i].tr)
                                                    {
                                                        if (string.IsNullOrEmpty(edictMeans))
                                                        {
                                                            edictMeans += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_EnMeans"] + ":\r\n";
                                                        }
                                                        enMeans++;
                                                        edictMeans += "  " + enMeans.ToString() + "." + es + "\n";
                                                    }
                                                }

                                                if (e.tr_group[i].similar_word != null && e.tr_group[i].similar_word.Count > 0)
                                                {
                                                    foreach (string es in e.tr_group[i].similar_word)
                                                    {
                                                        if (string.IsNullOrEmpty(edictSameMeanWord))
                                                        {
                                                            edictSameMeanWord += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_SameMeanWords"] + ":\r\n";
                                                        }
                                                        // This substring check runs over the whole
                                                        // accumulated text, heading included. A word already
                                                        // present is skipped, and so is a word that occurs
                                                        // inside an earlier one, e.g. "car" after "cart".
                                                        if (!edictSameMeanWord.Contains(es))
                                                        {
                                                            edictSameMeanWord += "  " + es + ";    ";
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Sections are appended as meanings, then examples, then
                                    // similar words, whatever order the loop filled them in.
                                    if (!string.IsNullOrEmpty(edictMeans))
                                    {
                                        baidutran += edictMeans + "\n";
                                    }
                                    if (!string.IsNullOrEmpty(edictTrans))
                                    {
                                        baidutran += edictTrans + "\n";
                                    }
                                    if (!string.IsNullOrEmpty(edictSameMeanWord))
                                    {
                                        baidutran += edictSameMeanWord + "\n";
                                    }
                                }
                            }
                        }
                        // Runs for any lang value once result is parsed, independent of the
                        // branches above.
                        if (result.word_result.simple_means != null)
                        {
                            string simple = result.word_result.simple_means.ToString();
                            if (!string.IsNullOrEmpty(simple))
                            {
                                // The simple_means text is parsed once more; exchange holds word
                                // forms, and symbols holds parts with their meanings.
                                simple_means simpleresult = JsonConvert.DeserializeObject<simple_means>(simple);
                                if (simpleresult.exchange != null)
                                {
                                    // There is one accumulator per form, each built into a single
                                    // line: the label, a colon, then every word followed by a
                                    // semicolon. For example, word_past ["ran"] gives "  <label>:
                                    // ran;    ".
                                    string exchange_ing_general = "";
                                    string exchange_done_general = "";
                                    string exchange_past_general = "";
                                    string exchange_third_general = "";
                                    string exchange_pl_general = "";

                                    var exchange = simpleresult.exchange;
                                    if (exchange.word_ing != null && exchange.word_ing.Count > 0)
                                    {
                                        foreach (string word_ing in exchange.word_ing)
                                        {
                                            if (string.IsNullOrEmpty(exchange_ing_general))
                                            {
                                                exchange_ing_general += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_WordDoing"] + ":";

                                            }
                                            exchange_ing_general += "  " + word_ing + ";    ";
                                        }
                                    }
                                    if (exchange.word_done != null && exchange.word_done.Count > 0)
                                    {
                                        foreach (string word_done in exchange.word_done)
                                        {
                                            if (string.IsNullOrEmpty(exchange_done_general))
                                            {
                                                exchange_done_general += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_WordDone"] + ":";
                                            }
                                            exchange_done_general += "  " + word_done + ";    ";
                                        }
                                    }
                                    if (exchange.word_past != null && exchange.word_past.Count > 0)
                                    {
                                        foreach (string word_past in exchange.word_past)
                                        {
                                            if (string.IsNullOrEmpty(exchange_past_general))
                                            {
                                                exchange_past_general += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_WordPast"] + ":";
                                            }
                                            exchange_past_general += "  " + word_past + ";    ";
                                        }
                                    }
                                    if (exchange.word_pl != null && exchange.word_pl.Count > 0)
                                    {
                                        foreach (string word_pl in exchange.word_pl)
                                        {
                                            if (string.IsNullOrEmpty(exchange_pl_general))
                                            {
                                                exchange_pl_general += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_Wordpl"] + ":";
                                            }
                                            exchange_pl_general += "  " + word_pl + ";    ";
                                        }
                                    }
                                    if (exchange.word_third != null && exchange.word_third.Count > 0)
                                    {
                                        foreach (string word_third in exchange.word_third)
                                        {
                                            if (string.IsNullOrEmpty(exchange_third_general))
                                            {
                                                exchange_third_general += "  " + LanguageHelper.CurrentPackage["Key_FigTransWin_WordThird"] + ":";
                                            }
                                            exchange_third_general += "  " + word_third + ";    ";
                                        }
                                    }
                                    // Form lines are appended in the order word_ing, word_done,
                                    // word_past, word_pl, word_third, each only when its list had
                                    // words.
                                    if (!string.IsNullOrEmpty(exchange_ing_general))
                                    {
                                        baidutran += exchange_ing_general + "\n";
                                    }
                                    if (!string.IsNullOrEmpty(exchange_done_general))
                                    {
                                        baidutran += exchange_done_general + "\n";
                                    }
                                    if (!string.IsNullOrEmpty(exchange_past_general))
                                    {
                                        baidutran += exchange_past_general + "\n";
                                    }
                                    if (!string.IsNullOrEmpty(exchange_pl_general))
                                    {
                                        baidutran += exchange_pl_general + "\n";
                                    }
                                    if (!string.IsNullOrEmpty(exchange_third_general))
                                    {
                                        baidutran += exchange_third_general + "\n";
                                    }
                                }
                                if (simpleresult != null)
                                {
                                    if (simpleresult.symbols != null && simpleresult.symbols.Count > 0)
                                    {
                                        string meansTrans = "";
                                        // Only the first symbol entry is read, and its parts list
                                        // drives the loop.
                                        var means = simpleresult.symbols.FirstOrDefault().parts;
                                        foreach (var m in means)
                                        {
                                            if (m.means != null && m.means.Count > 0)
                                            {
                                                // For lang 1 the means entries are used as plain
                                                // strings. For lang 0 each entry is a JSON object
                                                // parsed as zhMeans. Other lang values add nothing
                                                // for a part.
                                                if (lang == 1)
                                                {
                                                    string mstr = "";
                                                    if (!string.IsNullOrEmpty(m.part))
                                                    {
                                                        meansTrans += "  " + m.part + "\n";
                                                    }
                                                    // Joins the meanings with commas, each prefixed by
                                                    // two spaces, with no comma after the last. For
                                                    // example, ["a","b"] gives "  a,  b", which then
                                                    // gets two more spaces of indent.
                                                    for (int i = 0; i < m.means.Count; i++)
                                                    {
                                                        if (i == m.means.Count - 1)
                                                            mstr += "  " + m.means[i];
                                                        else
                                                            mstr += "  " + m.means[i] + ",";
                                                    }
                                                    if (!string.IsNullOrEmpty(mstr))
                                                        meansTrans += "  " + mstr + "\n";
                                                }
                                                else if (lang == 0)
                                                {
                                                    foreach (var ms in m.means)
                                                    {
                                                        // Each entry's JSON text is parsed into zhMeans,
                                                        // which gives a part line, a word_mean line and then
                                                        // its related words.
                                                        zhMeans zh = JsonConvert.DeserializeObject<zhMeans>(ms.ToString());
                                                        if (zh != null)
                                                        {
                                                            meansTrans += "  " + zh.part + "\n";
                                                            meansTrans += "  " + zh.word_mean + "\n";
                                                            string meansWord = "";
                                                            if (zh.means != null && zh.means.Count > 0)
                                                            {
                                                                foreach (var w in zh.means)
                                                                {
                                                                    // The separator is a full-width comma and follows
                                                                    // every word, the last one included. After the loop
                                                                    // the list ends with a blank line.
                                                                    meansWord += "  " + w + "，";
                                                                }
                                                                meansWord += "\n\n";
                                                            }
                                                            meansTrans += meansWord;
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                        // Appended whenever symbols had an entry. If no part
                                        // yielded text, only a newline is added.
                                        baidutran += meansTrans + "\n";
                                    }
                                }
                            }
                        }
                        if (result.word_result.general_knowledge != null)
                        {
                            string general_knowledge = result.word_result.general_knowledge.ToString();
                            if (!string.IsNullOrEmpty(general_knowledge))
                            {
                                // gk is appended through string concatenation, so its ToString
                                // result is what appears, after two spaces and with no trailing
                                // newline.
                                general_knowledge gk = JsonConvert.DeserializeObject<general_knowledge>(general_knowledge);
                                baidutran += "  " + gk;
                            }
                        }
                    }
                }
            }

            // Returns an empty string when the reply has no trans_result; otherwise the
            // translation line comes first.
            return baidutran;
        }


        /// <summary>
        /// Returns the MD5 digest of the string's UTF-8 bytes as 32 lowercase hexadecimal
        /// characters, the form Translate sends as sign.
        /// </summary>
        private static string EncryptString(string str)
        {
            MD5 md5 = MD5.Create();
            byte[] byteOld = Encoding.UTF8.GetBytes(str);
            byte[] byteNew = md5.ComputeHash(byteOld);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in byteNew)
            {
                // The "x2" format writes each byte as two lowercase hex digits with a leading
                // zero, so 10 becomes "0a".
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
