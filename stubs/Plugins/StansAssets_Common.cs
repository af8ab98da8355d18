// Stand-in for Stan's Assets common code (SA.Common.*): the singleton base and the result model.
namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : class, new()
	{
		static T m_instance;

		public static T Instance
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = new T();
				}
				return m_instance;
			}
		}
	}
}

namespace SA.Common.Models
{
	public class Result
	{
		public bool IsSucceeded { get; private set; }
	}
}
