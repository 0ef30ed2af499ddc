/*
 * Post type codes: Auto is zero, the others single bits, with no data-contract attributes.
 */
namespace LordaLia.Tariff.TariffProviderContracts
{
    public enum PostsTypeEnum
    {
        Auto = 0x00,

        PostInternal = 0x01,

        PostTaTa = 0x02,

        Post3Ta = 0x04,

        Post33 = 0x08
    }
}
