/*
 * Collects every test derived from UUnitTestCase at Start, then runs one per frame in Update. When
 * all have run, it logs the summary and destroys its own game object.
 */
using UnityEngine;

namespace PlayFab.UUnit
{
    public class UnityIncrementalTestRunner : MonoBehaviour
    {
        UUnitTestSuite suite = new UUnitTestSuite();

        public UnityIncrementalTestRunner()
        {
        }

        public void Start()
        {
            suite.FindAndAddAllTestCases(typeof(UUnitTestCase));
        }

        public void Update()
        {
            var finished = this.suite.RunOneTest();  // Run the tests one at a time
            if (finished)
            {
                var results = this.suite.GetResults();
                Debug.Log(results.Summary());
                Destroy(gameObject);
            }
        }
    }
}
