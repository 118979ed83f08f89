// Stand-in for PlayFab's UUnit: finds the test methods of a test-case type and its subclasses and runs them one per call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PlayFab.UUnit
{
	[AttributeUsage(AttributeTargets.Method)]
	public class UUnitTestAttribute : Attribute
	{
	}

	public class UUnitTestCase
	{
	}

	public class UUnitTestResults
	{
		public int Passed;
		public List<string> Failures = new List<string>();

		public string Summary()
		{
			string text = (Passed + Failures.Count) + " tests run, " + Passed + " passed, " + Failures.Count + " failed";
			foreach (string failure in Failures)
			{
				text += "\n" + failure;
			}
			return text;
		}
	}

	public class UUnitTestSuite
	{
		List<MethodInfo> tests = new List<MethodInfo>();
		int next;
		UUnitTestResults results = new UUnitTestResults();

		public void FindAndAddAllTestCases(Type testCaseType)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type type in assembly.GetTypes())
				{
					if (type.IsAbstract || !testCaseType.IsAssignableFrom(type))
					{
						continue;
					}
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
					{
						bool marked = method.IsDefined(typeof(UUnitTestAttribute)) || method.Name.StartsWith("Test");
						if (marked && method.ReturnType == typeof(void) && method.GetParameters().Length == 0)
						{
							tests.Add(method);
						}
					}
				}
			}
		}

		public bool RunOneTest()
		{
			if (next < tests.Count)
			{
				MethodInfo method = tests[next++];
				string name = method.ReflectedType.Name + "." + method.Name;
				try
				{
					method.Invoke(Activator.CreateInstance(method.ReflectedType), null);
					results.Passed++;
				}
				catch (TargetInvocationException e)
				{
					results.Failures.Add(name + " failed: " + e.InnerException.Message);
				}
			}
			return next >= tests.Count;
		}

		public UUnitTestResults GetResults()
		{
			return results;
		}
	}
}
