/*
 * The kind of a promotion button; the code names no value of it.
 */
public enum PromotionBtnType
{
}
