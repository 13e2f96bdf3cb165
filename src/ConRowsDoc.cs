internal struct CConRowsDoc
{
	public CDocument m_document;
	public cv m_table;
}
