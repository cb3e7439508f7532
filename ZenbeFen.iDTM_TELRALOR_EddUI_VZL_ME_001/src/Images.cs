namespace ZenbeFen.iDTM_TELRALOR_EddUI_VZL_ME_001 {
}
