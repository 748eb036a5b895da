/*
 * Exception whose message is the given string, passed straight to Exception.
 */
using System;

namespace SoltaRix.Models.NavigationBar
{
    /// <summary>  
    /// 文件没有找到异常  
    /// </summary>  
    public class CustomFileNotFindExpection:Exception
    {
        public CustomFileNotFindExpection(string ex)
            : base(ex)
        { }
    }
}
