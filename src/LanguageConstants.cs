/*
 * Language codes numbered 0 through 8 in a fixed order, with en first.
 */
using UnityEngine;


public enum LanguageConstants { en = 0, fr = 1, de = 2, it = 3, es = 4, pt = 5, ru = 6, ko = 7, ja = 8 }
