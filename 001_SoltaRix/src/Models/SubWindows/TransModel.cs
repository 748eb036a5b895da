/*
 * Classes for deserializing a translation service JSON response. The lower-case class and property
 * names match the JSON keys, so a name-based deserializer fills them, and renaming any member
 * stops that key from mapping. TransResp is the top level, holding source and target language, a
 * list of trans_result items and error_code. Several members are typed object, so those parts stay
 * untyped after deserialization and need a separate conversion to the dictionary classes below.
 */
using System.Collections.Generic;
using System.Linq;

namespace SoltaRix.Models.SubWindows
{
    public class TransResp
    {
        public string from { get; set; }
        public string to { get; set; }
        public List<trans_result> trans_result { get; set; }

        /// <summary>
        /// An int, so a response without this key leaves it at 0.
        /// </summary>
        public int error_code { get; set; }
    }

    public class trans_result
    {
        public string src { get; set; }
        public string dst { get; set; }
        public string src_tts { get; set; }
        public string dst_tts { get; set; }
        /// <summary>
        /// Typed object, not result_dict, so its content stays in whatever form the deserializer
        /// gives an untyped value.
        /// </summary>
        public object dict { get; set; }
    }

    public class result_dict
    {
        public string lang { get; set; }
        public word_result word_result { get; set; }
    }

    public class word_result
    {
        
        /// <summary>
        /// All four members are object, even though classes with the same names exist below;
        /// nothing here connects them.
        /// </summary>
        public object zdict { get; set; }
        public object edict { get; set; }
        public object simple_means { get; set; }
        public object general_knowledge { get; set; }
    }

    public class zdict
    {
        /// <summary>
        /// simple and detail share the simple type.
        /// </summary>
        public simple simple { get; set; }
        public simple detail { get; set; }
    }

    public class simple
    {
        public chenyu chenyu { get; set; }
        public List<means> means { get; set; }
    }

    public class chenyu
    {
        public string from { get; set; }
        public string grammer { get; set; }
        public string pinyin { get; set; }
        public string explain { get; set; }
        public string example { get; set; }
        public string synonyms { get; set; }
        public string antonym { get; set; }
    }

    public class means
    {
        public string pinyin { get; set; }
        public List<exp> exp { get; set; }
    }

    public class exp
    {
        public List<des> des { get; set; }
    }

    public class des
    {
        public string main { get; set; }
        public List<string> sub { get; set; }
    }

    public class edict
    {
        public List<itemgroup> item { get; set; }
    }

    public class itemgroup
    {
        public List<tr_group> tr_group { get; set; }
    }
    public class tr_group
    {
        public List<string> tr { get; set; }
        public List<string> example { get; set; }
        public List<string> similar_word { get; set; }
    }
    

    /// <summary>
    /// Typed shape for the simple_means value, which word_result holds only as object.
    /// </summary>
    public class simple_means
    {
        public List<symbols> symbols { get; set; }
        public string word_name { get; set; }
        public string from { get; set; }
        public List<string> word_means { get; set; }
        public exchange exchange { get; set; }
        public tags tags { get; set; }
    }

    public class exchange
    {
        public List<string> word_past { get; set; }
        public List<string> word_third { get; set; }
        public List<string> word_ing { get; set; }
        public List<string> word_done { get; set; }
        public List<string> word_pl { get; set; }
    }

    public class tags
    {
        public List<string> core { get; set; }
        public List<string> other { get; set; }
    }
    public class symbols
    {
        public string word_symbol { get; set; }
        public List<parts> parts { get; set; }
        public string ph_en { get; set; }
        public string ph_am { get; set; }
    }
    public class parts
    {
        public string part_name { get; set; }
        /// <summary>
        /// A list of object, so its items stay untyped; zhMeans is not referenced here.
        /// </summary>
        public List<object> means { get; set; }
        public string part { get; set; }
    }
    public class zhMeans
    {
        public string text { get; set; }
        public string part { get; set; }
        public string word_mean { get; set; }
        public List<string> means { get; set; }
    }

    public class general_knowledge
    {
        /// <summary>
        /// Also object; the similar_words class below is not referenced by it.
        /// </summary>
        public object similar_words { get; set; }
        public string word_name { get; set; }
        public string word_lang { get; set; }
        public string word_type { get; set; }

    }
    public class similar_words
    {
        public string en { get; set; }
        public string zh { get; set; }
    }
}
