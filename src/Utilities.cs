using System;
using System.Security.Cryptography;
using System.Text;

public static class Utilities
{
	// PlayerPrefs key of the money check.
	public static string moneyVerifyField = "moneyVerify";

	// MD5 of the text's UTF-8 bytes as lower-case hex.
	public static string Md5Sum(string text)
	{
		return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}
}
