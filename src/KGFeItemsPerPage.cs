/*
 * Page-size choices whose values equal the item count, so (int)e25 is 25.
 */
using UnityEngine;

public enum KGFeItemsPerPage
{
    e10 = 10,
    e25 = 25,
    e50 = 50,
    e100 = 100,
    e250 = 250,
    e500 = 500,
}
