/*
 * On Start, builds a weighted array of seven ints and draws once, discarding the result.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Weights sum to 8, so value 2 comes up about 2 times in 8 and each other value about 1 in
        // 8.
        FrequencyArray<int> frequencyArray = new FrequencyArray<int>(new FrequencyArray<int>.Element[]
        {
            new FrequencyArray<int>.Element() {Value=1,Frequency=1},
            new FrequencyArray<int>.Element() {Value=2,Frequency=2},
            new FrequencyArray<int>.Element() {Value=3,Frequency=1},
            new FrequencyArray<int>.Element() {Value=4,Frequency=1},
            new FrequencyArray<int>.Element() {Value=5,Frequency=1},
            new FrequencyArray<int>.Element() {Value=6,Frequency=1},
            new FrequencyArray<int>.Element() {Value=7,Frequency=1},
        });
        frequencyArray.GetRandomValue();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
