// Stand-in for the XML-RPC.NET client library (CookComputing.XmlRpc), which no package registry
// here serves. It holds only the members the program calls, written from those callers: the two
// attributes, XmlRpcProxyGen.Create and the two exceptions. Each call of a created proxy is sent
// as a real XML-RPC methodCall by HTTP POST.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
	/// <summary>
	/// The address an interface's calls are posted to
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
	public class XmlRpcUrlAttribute : Attribute
	{
		private string _uri;

		public XmlRpcUrlAttribute(string uri)
		{
			_uri = uri;
		}

		public string Uri
		{
			get { return _uri; }
		}
	}

	/// <summary>
	/// The remote name of a method
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class XmlRpcMethodAttribute : Attribute
	{
		private string _method;

		public XmlRpcMethodAttribute(string method)
		{
			_method = method;
		}

		public string Method
		{
			get { return _method; }
		}
	}

	/// <summary>
	/// A fault response of the server. Serializable, because the proxy hands it back through
	/// remoting.
	/// </summary>
	[Serializable]
	public class XmlRpcFaultException : Exception
	{
		private int _faultCode;
		private string _faultString;

		public XmlRpcFaultException(int faultCode, string faultString) : base("Server returned a fault exception: [" + faultCode + "] " + faultString)
		{
			_faultCode = faultCode;
			_faultString = faultString;
		}

		protected XmlRpcFaultException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			_faultCode = info.GetInt32("FaultCode");
			_faultString = info.GetString("FaultString");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("FaultCode", _faultCode);
			info.AddValue("FaultString", _faultString);
		}

		public int FaultCode
		{
			get { return _faultCode; }
		}

		public string FaultString
		{
			get { return _faultString; }
		}
	}

	/// <summary>
	/// An HTTP error status instead of an XML-RPC response
	/// </summary>
	[Serializable]
	public class XmlRpcServerException : Exception
	{
		public XmlRpcServerException(string message) : base(message)
		{
		}

		protected XmlRpcServerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}

	public class XmlRpcProxyGen
	{
		/// <summary>
		/// Returns an object implementing the interface, whose calls go to its XmlRpcUrl
		/// </summary>
		public static object Create(Type itf)
		{
			return new XmlRpcClientProxy(itf).GetTransparentProxy();
		}
	}

	internal class XmlRpcClientProxy : RealProxy
	{
		private string _url;

		public XmlRpcClientProxy(Type itf) : base(itf)
		{
			XmlRpcUrlAttribute url = (XmlRpcUrlAttribute)Attribute.GetCustomAttribute(itf, typeof(XmlRpcUrlAttribute));
			_url = url.Uri;
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			MethodInfo method = (MethodInfo)call.MethodBase;
			try
			{
				XmlRpcMethodAttribute name = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));
				XmlElement value = Post(BuildRequest(name.Method, call.Args));
				object result = method.ReturnType == typeof(void) ? null : ParseValue(value, method.ReturnType);
				return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
			}
			catch (Exception ex)
			{
				return new ReturnMessage(ex, call);
			}
		}

		private static byte[] BuildRequest(string method, object[] args)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("methodCall");
			doc.AppendChild(root);
			root.AppendChild(doc.CreateElement("methodName")).InnerText = method;
			XmlElement parameters = doc.CreateElement("params");
			root.AppendChild(parameters);
			foreach (object arg in args)
			{
				XmlElement value = doc.CreateElement("value");
				value.AppendChild(doc.CreateElement("string")).InnerText = Convert.ToString(arg, CultureInfo.InvariantCulture);
				parameters.AppendChild(doc.CreateElement("param")).AppendChild(value);
			}
			return Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?>" + root.OuterXml);
		}

		/// <summary>
		/// Posts the request and returns the value of the response, or throws its fault
		/// </summary>
		private XmlElement Post(byte[] request)
		{
			HttpWebRequest web = (HttpWebRequest)WebRequest.Create(_url);
			web.Method = "POST";
			web.ContentType = "text/xml";
			web.ContentLength = request.Length;
			using (Stream s = web.GetRequestStream())
			{
				s.Write(request, 0, request.Length);
			}

			XmlDocument doc = new XmlDocument();
			try
			{
				using (WebResponse response = web.GetResponse())
				{
					doc.Load(response.GetResponseStream());
				}
			}
			catch (WebException ex)
			{
				HttpWebResponse response = ex.Response as HttpWebResponse;
				if (response == null)
					throw;
				throw new XmlRpcServerException((int)response.StatusCode + " " + response.StatusDescription);
			}

			XmlElement fault = (XmlElement)doc.SelectSingleNode("/methodResponse/fault/value");
			if (fault != null)
			{
				int code = (int)ParseMember(fault, "faultCode", typeof(int));
				string text = (string)ParseMember(fault, "faultString", typeof(string));
				throw new XmlRpcFaultException(code, text);
			}
			XmlElement value = (XmlElement)doc.SelectSingleNode("/methodResponse/params/param/value");
			if (value == null)
				throw new XmlRpcServerException("The response holds no value");
			return value;
		}

		private static object ParseMember(XmlElement structValue, string name, Type type)
		{
			foreach (XmlElement member in structValue.SelectNodes("struct/member"))
			{
				if (member["name"].InnerText == name)
					return ParseValue(member["value"], type);
			}
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		/// <summary>
		/// Turns a value element into the type: string, int, bool, double, a struct (members to
		/// public fields of the same name) or an array of these
		/// </summary>
		private static object ParseValue(XmlElement value, Type type)
		{
			XmlElement typed = value.FirstChild as XmlElement;
			string text = typed == null ? value.InnerText : typed.InnerText;

			if (type.IsArray)
			{
				XmlNodeList items = typed.SelectNodes("data/value");
				Array array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(ParseValue((XmlElement)items[i], type.GetElementType()), i);
				return array;
			}
			if (type == typeof(string))
				return text;
			if (type == typeof(int))
				return int.Parse(text, CultureInfo.InvariantCulture);
			if (type == typeof(double))
				return double.Parse(text, CultureInfo.InvariantCulture);
			if (type == typeof(bool))
				return text.Trim() == "1";

			object result = Activator.CreateInstance(type);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				field.SetValue(result, ParseMember(value, field.Name, field.FieldType));
			return result;
		}
	}
}
